/*
 * Runs a menu button that opens one store section and shows a badge with that section's
 * notification count. Each instance adds itself to a shared static list on Start. It refreshes the
 * badge on Start and again every LateUpdate by asking the mapped section for its count. Click
 * hides the current section and shows the mapped one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuButton : MonoBehaviour {

	public Section.SectionType section;
	public bool notificationGeneric;
	/// <summary>
	/// Shared by all instances. The first Start creates it and each Start appends one entry.
	/// </summary>
	public static List<MenuButton> menuButtons;
	public bool showNotification = true;

	void Start(){
		if (menuButtons == null){
			menuButtons = new List<MenuButton>();
		}
		menuButtons.Add(this);
		Refresh();
	}

	public void LateUpdate () {
		Refresh();

	}

	public void Click () {
		Audio.instance.Play( Audio.Clips.Button, 1.0f , 0.0f); // BUTTON SOUND.
		
		Section s = GetSection();
		if (s!=null){
			StoreGeneral.instance.currentSection.Hide();
			s.Show();	
		}
		
	}

	/// <summary>
	/// Maps the enum value to the matching StoreGeneral field. A value with no case returns null,
	/// so Click does nothing and Refresh hides the badge.
	/// </summary>
	Section GetSection(){
		Section value = null;

		switch ( section){
			case Section.SectionType.Challenges:
				value = StoreGeneral.instance.challenges;
				break;

			case Section.SectionType.Meemos:
				value = StoreGeneral.instance.meemos;
				break;

			case Section.SectionType.Options:
				value = StoreGeneral.instance.options;
				break;

			case Section.SectionType.Pinata:
				value = StoreGeneral.instance.pinata;
				break;

			case Section.SectionType.Ranking:
				value = StoreGeneral.instance.ranking;
				break;

			case Section.SectionType.Social:
				value = StoreGeneral.instance.social;
				break;

			case Section.SectionType.Stats:
				value = StoreGeneral.instance.stats;
				break;

			case Section.SectionType.Store:
				value = StoreGeneral.instance.store;
				break;

			case Section.SectionType.Upgrades:
				value = StoreGeneral.instance.upgrades;
				break;
			case Section.SectionType.Powerups:
				value = StoreGeneral.instance.powerups;
				break;

		}

		return value;
	}

	void Refresh(){

		if (showNotification){

			int n = 0;

			Section section = GetSection();
			if (section!=null){
				n = section.Notifications();
			}

			transform.Find("notification").GetComponent<Image>().enabled = n > 0;
			transform.Find("notification/text").GetComponent<Text>().enabled = n > 0;

			if ( n> 0){
				// With notificationGeneric set, a count of 5 shows "!" instead of "5".
				transform.Find("notification/text").GetComponent<Text>().text =  notificationGeneric? "!" : n.ToString();
			}
		
		}
	}
		

}
