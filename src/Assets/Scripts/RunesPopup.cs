/*
 * Popup that hides the pinata object while open and restores its earlier state on Hide. MiniHide
 * swaps between showing the popup's own content and the previous section.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunesPopup : Section
{
	bool wasPinata;
	Section hidden;
	

	public override void Show()
	{
		base.Show();
		wasPinata = StoreGeneral.instance.pinata.gameObject.activeSelf;

		if (wasPinata)
			StoreGeneral.instance.pinata.pinata.SetActive(false);
		MiniHide(true);
	}

	/// <summary>
	/// true shows every child except veil and reactivates the section hidden earlier. false hides
	/// those children and deactivates the last entry of previousSection, keeping it in hidden.
	/// </summary>
	void MiniHide(bool _mode)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.name != "veil")
				transform.GetChild(i).gameObject.SetActive(_mode);
		}

		if (!_mode)
		{
			hidden = StoreGeneral.instance.previousSection[StoreGeneral.instance.previousSection.Count-1];
			StoreGeneral.instance.previousSection[StoreGeneral.instance.previousSection.Count - 1].gameObject.SetActive(_mode);
		}
		else if (hidden != null)
		{
			hidden.gameObject.SetActive(_mode);
			hidden = null;
		}
	}

    public override void Hide()
    {
        base.Hide();
		StoreGeneral.instance.pinata.pinata.SetActive(wasPinata);
	}

	public void Buy()
	{
		Audio.instance.Play(Audio.Clips.Button);

		MiniHide(false);
		StoreGeneral.instance.store.Show();
	}

	public void Free()
	{
		Audio.instance.Play(Audio.Clips.Button);

		MiniHide(false);
		StoreGeneral.instance.store.Show();
	}

	public void Later()
	{
		Audio.instance.Play(Audio.Clips.Button);

		Back();
	}
}
