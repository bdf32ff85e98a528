/*
 * Checks a first launch: the language popup shows, choosing language 1 stores it in PlayerPrefs,
 * home opens, and L.CHARACTER then reads "Ira".
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstStartAsksTheLanguageThenShowsHome()
	{
		Do("wait 5");
		Assert.True(StoreGeneral.instance.languagepopup.gameObject.activeSelf);
		Do("press UI/languagepopup SetLanguage 1", "press UI/languagepopup Continue", "wait 5");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.True(StoreGeneral.instance.home.gameObject.activeSelf);
		Assert.Equal("Ira", Localization.GetText(L.CHARACTER));
		NoErrors();
	}
}
