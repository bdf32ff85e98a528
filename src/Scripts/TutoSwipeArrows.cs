/*
 * Widens the swipe-arrow rectangle to fit the second line of the parent Text, pushing it outward
 * by 22 units per character beyond two.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoSwipeArrows : MonoBehaviour
{
    Vector2 off;
    Vector2 off2;

    void Awake()
    {
        // The original offsets are kept so that each frame's shift starts from them and does not
        // build up.
        off = GetComponent<RectTransform>().offsetMin;
        off2 = GetComponent<RectTransform>().offsetMax;

    }

	void Update ()
	{
        string str = transform.parent.GetComponent<Text>().text;
        str = str.Substring(str.IndexOf('\n')+1);

        str = str.Substring(0, str.IndexOf('\n'));

        bool flip = transform.position.x > 0;
        Vector2 v = off;
        Vector2 v2 = off2;

        // The shift goes right when the arrow sits at positive x. For example, a five-character
        // line shifts it 66 units.
        v.x += 22 * (str.Length - 2) * (flip ? 1 : -1);
        v2.x += 22 * (str.Length - 2) * (flip ? 1 : -1);

        GetComponent<RectTransform>().offsetMin = v;
        GetComponent<RectTransform>().offsetMax = v2;
    }
}
