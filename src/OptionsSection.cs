/*
 * Options screen that toggles music, sound, smooth mode, language and control scheme. Each toggle
 * flips the static Options value, saves it, and calls Refresh. Refresh recolors each title, shows
 * its check image, and refreshes the screen's localized texts, so a language change appears at
 * once. Hiding the section saves again.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsSection : Section {

	public Color onColor;
	public Color offColor;


	public override void Show(){
		base.Show();
		Refresh();
	}

	void Refresh(){

		transform.Find ("music/title").GetComponent<Text>().color = Options.music? onColor : offColor;
		transform.Find ("music/check").GetComponent<Image>().enabled = Options.music;
		transform.Find ("sound/title").GetComponent<Text>().color = Options.sound ? onColor : offColor;
		transform.Find ("sound/check").GetComponent<Image>().enabled = Options.sound;
		transform.Find ("softmode/title").GetComponent<Text>().color = Options.smooth ? onColor : offColor;
		transform.Find ("softmode/check").GetComponent<Image>().enabled = Options.smooth;
		
		// Expects children l0 through l7. Only the child matching Options.language is highlighted,
		// so none is highlighted when language is -1.
		for (int i = 0 ; i < Options.maxLanguages ; i++){
			transform.Find ("l" + i.ToString()+"/title").GetComponent<Text>().color = i== Options.language ? onColor : offColor;
			transform.Find ("l" + i.ToString()+"/check").GetComponent<Image>().enabled = i== Options.language;
		}

		transform.Find ("title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("music/title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("sound/title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("privacy/title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("softmode/title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("languages_title").GetComponent<LocalizedText>().Refresh();
		transform.Find ("back_button/text").GetComponent<LocalizedText>().Refresh();
	}

	public override void Hide(){
		base.Hide();
		Options.Save();
	}

	public void SensitivityChange( float _sensitivity){
		Options.sensitivity = _sensitivity;
	}

	public void Privacy(){
		Application.OpenURL("http://studio.example/privacy/index.html");
	}

	public void SetLanguage( int _index){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		Options.language = _index;
		Options.Save ();
		// Localization is set up again before Refresh so that the LocalizedText refreshes there
		// use the new language.
		Localization.Initialize();
		Refresh();
	}

	public override void Back(){
		base.Back();
		// After leaving, every LocalizedText is refreshed, not only the ones on this screen.
		LocalizedText.RefreshAll();
	}

	public void ToggleMusic(){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		Options.music = !Options.music;
		Options.Save();
		Refresh();
		// The menu loop always stops here and restarts only when music is now on.
		Audio.instance.StopLoop( Audio.Clips.Menu);
		if (Options.music){
			Audio.instance.StartLoop( Audio.Clips.Menu, 1.0f , 0.0f, false, false, true);
		}
	}

	public void ToggleMode(){		
		int scheme  = (int) Control.scheme;
		// Cycles through four schemes, so 3 wraps to 0.
		scheme = (scheme +1) % 4;
		Control.scheme = (Control.Scheme) scheme;
		transform.Find ("mode_button/text").GetComponent<Text>().text = Control.scheme.ToString();
		PlayerPrefs.SetInt ("scheme",  (int) Control.scheme);
	}
		
	public void ToggleSound(){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		Options.sound = !Options.sound;
		Options.Save();
		Refresh();
	}
	public void ToggleSmooth(){
		Audio.instance.Play( Audio.Clips.Button , 1.0f , 0.0f);
		Options.smooth = !Options.smooth;
		Options.Save();
		// Smooth mode also sets up localization again before Refresh.
		Localization.Initialize();
		Refresh();
	}

}
