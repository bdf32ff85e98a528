/*
 * Button handlers that each open a fixed external web page in the system browser; one of the pages
 * is a store listing used for rating.
 */
using UnityEngine;

public class SocialSection : Section
{

    public void GoWeb()
    {
        Application.OpenURL("http://www.studio.example");
    }

    public void GoWebArt()
    {
        Application.OpenURL("http://www.art-studio.example/");
    }

    public void GoWebSound()
    {
        Application.OpenURL("http://www.sound-designer.example/");
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sweetsins");
    }
}
