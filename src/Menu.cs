/*
 * Shows the main menu: the shared store bar, the selected character's name and avatar from
 * Home.character, and a ! badge on the characters button whenever Home reports notifications.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : Section
{
    private const int nameOffset = 1;
    public static Menu instance;

    public Sprite[] avatars;

    private void Awake()
    {
        instance = this;
    }

    public override void Show()
    {
        StoreGeneral.instance.general.Show();

        base.Show();

        // Names are stored at localized id nameOffset plus the character index, so index 0 reads
        // text 1.
        transform.Find("characterName").GetComponent<Text>().text = Localization.GetText(nameOffset + (int)Home.character).ToUpper();
        transform.Find("character").GetComponent<Image>().sprite = avatars[(int)Home.character];

        RefreshCharNotifications();
    }

    private void RefreshCharNotifications()
    {
        Transform charButton = transform.Find("characters_button");
        int n = StoreGeneral.instance.home.Notifications();
        charButton.Find("notification").GetComponent<Image>().enabled = n > 0;
        charButton.Find("notification/text").GetComponent<Text>().enabled = n > 0;
        if (n > 0)
        {
            charButton.Find("notification/text").GetComponent<Text>().text = "!";
        }
    }

    public void GoHome()
    {
        StoreGeneral.instance.GoHome();
    }
}
