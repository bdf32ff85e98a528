/*
 * Shows the level progress panel. On each Show it sets the bar width as a fraction of the width
 * cached in Awake, updates the level text, and lays out the mission list again if one has
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;


public class MissionsSection : Section {

	private GameObject completePart;
	float barSize = 348.7293f;

	public void Awake(){
		barSize = transform.Find ("bar").GetComponent<RectTransform>().offsetMax.x;
		completePart = transform.Find("complete").gameObject;
	}

	public override void Show(){
		base.Show();

		Refresh();

	}

	public void Refresh(){
		transform.Find ("bar").GetComponent<RectTransform>().offsetMax = new Vector2 ( Mathf.Lerp ( 0.0f, barSize, MissionManagement.GetLevelProgress() ) , 0.0f);

		transform.Find ("text_level").GetComponent<Text>().text = Localization.GetText(70,false) +  " "  + MissionManagement.GetLevelText();

		if (MissionList.instance){
			MissionList.instance.SetSize();
		}


	}

}
