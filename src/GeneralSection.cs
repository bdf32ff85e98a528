/*
 * Show just activates the object; Show(bool) also shows or hides its back_button child.
 */
using UnityEngine;

public class GeneralSection : Section
{
    public override void Show()
    {
        gameObject.SetActive(true);
    }

    public void Show(bool _back)
    {
        Show();
        transform.Find("back_button").gameObject.SetActive(_back);
    }
}
