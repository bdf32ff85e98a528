/*
 * Base for UI screens: Show activates the object and registers it with StoreGeneral, Hide
 * deactivates it, and Back defers to StoreGeneral.
 */
using UnityEngine;

public class Section : MonoBehaviour
{
	public enum SectionType
	{
		Store, Pinata, Meemos, Challenges, Stats, Options, Ranking, Social, Upgrades, Powerups
	};

	public virtual void Show()
	{
		this.gameObject.SetActive (true);
        StoreGeneral.instance.Shown(this);
    }

	public virtual void Hide()
	{
		this.gameObject.SetActive (false);
	}

	public virtual void Back()
	{
        StoreGeneral.instance.Back();
	}

	public virtual int Notifications()
    {
		return 0;
    }
}
