/*
 * Rune-video offer label whose text and button follow Publi's video availability and the number of
 * rune videos left.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoLabel : MonoBehaviour
{

    bool ready = false;
    float lastTime = 0;
    public void SeeVideo()
    {
        // Pushing lastTime 7 s ahead delays the periodic refresh to about 12 s after the request.
        // Clearing ready lets the next available video trigger a refresh.
        lastTime = Time.timeSinceLevelLoad + 7;
        ready = false;
        Publi.VerVideo();
    }

    // Use this for initialization
    public void Start()
    {
        Refresh();
    }

    // Update is called once per frame
    public void Update()
    {
        if (!ready && Publi.videoDisponible)
        {
            ready = true;
            Refresh();
        }

        // Otherwise the label re-reads the state every 5 s.
        if (Time.timeSinceLevelLoad - lastTime > 5)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        lastTime = Time.timeSinceLevelLoad;

        string desc = Localization.GetText(218, Publi.runeVideos > 1);

        desc = desc.Replace("{0}", Publi.runeVideos.ToString());

        // Later checks override earlier ones: no runes left beats no video, which beats the count
        // text.
        if (!Publi.videoDisponible) desc = Localization.GetText(216);

        if (Publi.runeVideos <= 0)
        {
            desc = Localization.GetText(217);
        }

        bool available = (Publi.runeVideos > 0 && Publi.videoDisponible);

        transform.Find("temp").gameObject.SetActive(available);
        // The description widens from 100 to 220 when the button is hidden.
        transform.Find("description").GetComponent<RectTransform>().offsetMax = new Vector2(available ? 100f : 220f, transform.Find("description").GetComponent<RectTransform>().offsetMax.y);

        transform.Find("description").GetComponent<Text>().text = desc;

        transform.Find("check").gameObject.SetActive(Publi.runeVideos == 0);
    }
}
