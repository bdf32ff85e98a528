/*
 * Shows one social-network prompt whose look follows one of three states: done, online and not
 * done, or offline.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialLabel : MonoBehaviour
{

    public enum SocialNet { Facebook, Twitter}
    public SocialNet net;
    int lastState = -1;

    GameObject button;
    Text description;

    public void Like()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable) return;
        if (net == SocialNet.Facebook) SocialSins.instance.TryFacebook();
        else SocialSins.instance.TryTwitter();
    }

    // Update is called once per frame
    void Update()
    {
        // 0 means already done, 1 means the player can act now, 2 means offline; the done flag
        // takes priority over connectivity.
        int state = 2;
        bool done = false;
        if (net == SocialNet.Facebook) done = Stats.doneFacebook;
        else done = Stats.doneTwitter;

        if (done) state = 0;
        else if(Application.internetReachability != NetworkReachability.NotReachable) state = 1;
        else state = 2;

        // The children are touched only when the state changes; lastState starts at -1, so the
        // first frame always sets them.
        if(state != lastState)
        {
            if (button == null) button = transform.Find("temp").gameObject;
            // Offline disables both the child button object and this Button. When the task is done
            // the button stays, but the description is hidden.
            button.SetActive(state != 2);
            GetComponent<Button>().enabled = (state != 2);

            if (description == null) description = transform.Find("description").GetComponent<Text>();

            int textId = 0;
            switch(state)
            {
                case 0: textId = 230; break;
                case 1: textId = 224; break;
                case 2: textId = 216; break;
            }
            description.text = Localization.GetText(textId);
            description.gameObject.SetActive(state != 0);
            lastState = state;
        }
        
    }
}
