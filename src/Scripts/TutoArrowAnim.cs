/*
 * Plays one tutorial arrow stroke lasting maxTime. The arrow slides along one axis chosen by type
 * while fading in and then out, and afterwards it either restarts (auto) or deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoArrowAnim : MonoBehaviour
{
    const float maxTime = 1.5f;

    public int type;
    float time;

    public bool auto;

    void OnEnable()
    {
        transform.position = Orig();
        GetComponent<Image>().color = new Color(1, 1, 1, 0);
        time = 0;
    }

    /// <summary>
    /// Start point per type: 0 x=-2, 1 x=2, 2 y=-3, 3 y=2, 4 y=6. Any other type keeps the current
    /// position, so the arrow does not move.
    /// </summary>
    Vector3 Orig()
    {
        Vector3 v = transform.position;

        if (type == 0)
            v.x = -2;
        else if (type == 1)
            v.x = 2;
        else if (type == 2)
            v.y = -3;
        else if (type == 3)
            v.y = 2;
        else if (type == 4)
            v.y = 6;

        return v;
    }

    void Update()
    {
        time += Time.smoothDeltaTime;

        Vector3 v = transform.position;

        // End points match Orig by type: 0 to x=2, 1 to x=-2, 2 to y=1, 3 to y=-2, 4 to y=4.
        if (type == 0)
            v.x = 2;
        else if (type == 1)
            v.x = -2;
        else if (type == 2)
            v.y = 1;
        else if (type == 3)
            v.y = -2;
        else if (type == 4)
            v.y = 4;

        transform.position = Vector3.Lerp(Orig(),v,Mathf.SmoothStep(0,1,time/maxTime));

        // Alpha rises over the first 0.75 s and falls over the rest. At time 1.125 the falling
        // term is 1-0.375*2/1.5 = 0.5, before smoothing.
        GetComponent<Image>().color = Color.Lerp(new Color(1, 1, 1, 0), Color.white,
            Mathf.SmoothStep(0, 1, time < maxTime * 0.5f ? time / (maxTime * 0.5f) : 1-(time-maxTime * 0.5f)*2/maxTime));

        if (time > maxTime)
        {
            if (auto)
                OnEnable();
            else
                gameObject.SetActive(false);
        }
    }
}
