/*
 * Handles the language picker. Refresh redraws the localized labels and highlights the row l{i}
 * that matches Options.language. SetLanguage saves the choice and reinitializes Localization.
 * Continue pushes the choice to every registered LocalizedText and then shows home and the dev
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguagePopup : Section
{
    public Color onColor;
    public Color offColor;

    public override void Show()
    {
        base.Show();
        this.Refresh();
    }
    public void Refresh()
    {
        transform.Find("title").GetComponent<LocalizedText>().Refresh();
        transform.Find("description").GetComponent<LocalizedText>().Refresh();
        transform.Find("description").GetComponent<LocalizedText>().Refresh();
        transform.Find("continue_button/text").GetComponent<LocalizedText>().Refresh();

        for(int i=0;i<Options.maxLanguages;i++)
        {
            transform.Find("l" + i.ToString() + "/title").GetComponent<Text>().color = i == Options.language ? onColor : offColor;
            transform.Find("l" + i.ToString() + "/check").GetComponent<Image>().enabled = i == Options.language;
        }
    }
    public void SetLanguage(int _index)
    {
        Audio.instance.Play(Audio.Clips.Button);
        Options.language = _index;
        Options.Save();

        Localization.Initialize();
        this.Refresh();
    }
    public void Continue()
    {
        // Reapplying the current choice saves it and reloads Localization even if the player never
        // tapped a row.
        SetLanguage(Options.language);

        LocalizedText.RefreshAll();

        Hide();

        StoreGeneral.instance.home.Show();
        StoreGeneral.instance.devMessage.Show();
    }
}
