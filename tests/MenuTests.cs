/*
 * Drives the menus with the start's text commands and checks saved prefs, currencies and which
 * objects are active. Every test starts with Begin, and Run plays one whole run. Every test except
 * VideoForRune ends with NoErrors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Checks activeSelf, the object's own flag, so an active child under an inactive parent still
	/// counts as on.
	/// </summary>
	static bool On(string path) { return Scene.Find(path).activeSelf; }

	static string Txt(string path)
	{
		// Splits at the first slash only, e.g. "UI/general/total_soul/body/text" gives the root
		// "UI" for Scene.Find and "general/total_soul/body/text" for Transform.Find; a path
		// without a slash has no second part and throws.
		string[] p = path.Split('/', 2);
		return Scene.Find(p[0]).transform.Find(p[1]).GetComponent<Text>().text;
	}

	static void Restart()
	{
		// Unlike the GameTest constructor, it neither clears PlayerPrefs nor resets statics, so it
		// acts as a relaunch on the same device.
		PlayerLoop.Reset();
		Scene.Load();
		Do("wait 5");
	}

	/// <summary>
	/// One run: start, play, pause, quit from the pause menu, then wait on the results. The tests
	/// below cut it at the pause with Take(3), Skip(2) and Skip(3).
	/// </summary>
	static readonly string[] Run = { "press UI GoPlay", "wait 60", "press Control PauseToggle true", "press UI/pause Quit", "wait 30" };

	[Fact]
	public void NavigationAndCurrencyHeader()
	{
		Begin();
		Stats.AddSouls(1234);
		Stats.AddPinata(2);
		// Begin leaves the dev message open (DevMessageAtStart checks this), so it is closed
		// before Menu.
		Do("press UI/devMessage Continue", "press UI/home Menu");
		Assert.True(On("UI/menu") && On("UI/general") && !On("UI/home"));
		Do("press UI/menu/store_button Click");
		Assert.True(On("UI/store") && !On("UI/menu"));
		Do("press UI/store Back", "wait 48");
		Assert.True(On("UI/menu") && !On("UI/store"));
		Assert.Equal("1234", Txt("UI/general/total_soul/body/text"));
		// The pinata count is read from the screen dump, which prints each text as "path: value".
		Assert.Contains("UI/menu/pinata_button/notification/text: 2", Out("screen"));
		Do("press UI/menu GoHome");
		Assert.True(On("UI/home") && !On("UI/menu"));
		NoErrors();
	}

	[Fact]
	public void MissionsLevelRewardAndPage()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		// 19 missions done; mission 15 (lifetime souls) completes at the run's end: level 4 -> 5
		for (int i = 0; i < 20; i++) if (i != 15) MissionManagement.missions[i].Complete();
		Stats.AddSouls(50000);
		Do(Run);
		// Read after the run, so the reward check below excludes the souls the run itself earned.
		int souls = Stats.souls;
		Assert.True(MissionManagement.missions[15].completed);
		Do("wait 200");
		Assert.True(On("UI/getReward"));
		// lastlrwd holds the level of the latest reward: 5 here, and 8 after the final one.
		Assert.Equal(5, SPlayerPrefs.GetInt("lastlrwd"));
		Assert.Equal(souls + 25000, Stats.souls);
		Do("press UI/getReward Continue", "press UI/results Menu", "press UI/menu/challenges_button Click");
		Assert.Equal("Level 4", Txt("UI/challenges/text_level"));
		// the last mission (47, lifetime souls) done: the final level's 50 runes are given
		for (int i = 0; i < 50; i++) if (i != 47) MissionManagement.missions[i].Complete();
		Stats.AddSouls(200000);
		// Runes are counted in Stats.feathers; this is read before the run.
		int runes = Stats.feathers;
		Do(Run);
		Do("wait 200");
		Assert.True(On("UI/getReward"));
		Assert.Equal(8, SPlayerPrefs.GetInt("lastlrwd"));
		Assert.Equal(runes + 50, Stats.feathers);
		NoErrors();
	}

	[Fact]
	public void UpgradeSkill()
	{
		Begin();
		// 250 souls pay exactly for level 1 of skill 0; the button then shows 500, the next price.
		Stats.AddSouls(250);
		Do("press UI/home Upgrades", "press UI/upgrades/scroll/list/skill0/buy Buy", "press UI/upgrades/scroll/list/skill0/confirm Confirm");
		Assert.Equal(1, SPlayerPrefs.GetInt("sklevel0"));
		Assert.Equal(0, Stats.souls);
		Assert.Equal("500", Txt("UI/upgrades/scroll/list/skill0/buy/text"));
		NoErrors();
	}

	[Fact]
	public void PowerupSlotsEquipAndClear()
	{
		Begin();
		// The 45000 souls cover characters 2 and 5 and the extra slot bought with Buy1 exactly, as
		// the zero balance below shows.
		Stats.AddSouls(45000);
		Stats.BuyCharacter(2);
		Stats.BuyCharacter(5);
		Do("press UI/home Powerups", "press UI/powerups/buy1_button Buy1", "press UI/powerups/confirm1_button Confirm1",
			"press UI/powerups/powerups/container/powerup0/use Use", "press UI/powerups/powerups/container/powerup1/use Use");
		Assert.False(On("UI/powerups/buy1_button") || On("UI/powerups/powerups/container/powerup0/use"));
		Assert.True(BoostsStats.slotExtra);
		Assert.Equal(0, Stats.souls);
		// Equip order follows the presses: powerup0 gave StartDash and powerup1 gave FinalDash.
		Assert.Equal(new[] { BoostsStats.Boost.StartDash, BoostsStats.Boost.FinalDash }, BoostsStats.equip);
		Assert.Equal(1, SPlayerPrefs.GetInt("equip1"));
		// Clearing slot 0 moves FinalDash up to index 0.
		Do("press UI/powerups Clear 0");
		Assert.Equal(new[] { BoostsStats.Boost.FinalDash }, BoostsStats.equip);
		NoErrors();
	}

	[Fact]
	public void PetRewardCollect()
	{
		Begin();
		PetStats.OpenEgg(0);
		Do("press UI/home Menu", "press UI/menu/meemos_button Click", "touch PetCamera/0", "release");
		Assert.Equal("250", Txt("UI/meemos/info/total_soul/text"));
		Do("press UI/meemos/info/collect Collect", "wait 1");
		Assert.Equal(250, Stats.souls);
		Assert.InRange(PetStats.NowSeconds() - SPlayerPrefs.GetInt("pet0"), 0, 5);
		// The countdown restarts from 8 hours; the pattern accepts 08:00:00 or 07:59:50 to
		// 07:59:59, allowing up to ten seconds to pass.
		Assert.Matches("^0(8:00:00|7:59:5)", Txt("UI/meemos/info/temp/text"));
		NoErrors();
	}

	[Fact]
	public void PinataBuyOpenHitCollect()
	{
		Begin();
		Stats.AddFeathers(5);
		Do("press UI/home Menu", "press UI/menu/pinata_button Click", "press PinataCamera/scene/Pinata Buy", "press PinataCamera/scene/Pinata Confirm");
		// Five runes buy one pinata exactly: feathers drop from 5 to 0.
		Assert.Equal(1, Stats.pinatas);
		Assert.Equal(0, Stats.feathers);
		Do("press PinataCamera/scene/Pinata Open");
		Button collect = Scene.Find("UI/pinata/collect_button").GetComponent<Button>();
		// Collect stays disabled until the pinata is hit enough; seven touch, release and wait
		// rounds make it usable.
		Assert.False(collect.interactable);
		for (int i = 0; i < 7; i++) Do("touch PinataCamera/scene/Pinata", "release", "wait 12");
		Assert.True(collect.interactable);
		Do("press PinataCamera/scene/Pinata CollectButton");
		Assert.Equal(0, SPlayerPrefs.GetInt("p_hits"));
		Assert.Equal(0, Stats.pinatas);
		// Any of these soul amounts can be the prize, so only membership is checked.
		Assert.Contains(Stats.souls, new[] { 250, 500, 1000, 1500, 2500 });
		Assert.Empty(PinataItem.items);
		NoErrors();
	}

	[Fact]
	public void StorePurchaseUnpaidAndRestoreEmpty()
	{
		Begin();
		// The $0.99 and the billing lines come from the Billing stub, whose unpaid answers grant
		// nothing: no runes and no doubleStars.
		string log = Out("press UI/home Menu", "press UI/menu/store_button Click", "press UI/store/scroll/list/runes/temp Purchase",
			"press UI/store/scroll/list/doublesouls/temp Purchase", "press UI/store Restore", "screen");
		Assert.Contains("UI/store/scroll/list/runes/temp/text: $0.99", log);
		Assert.Contains("billing: Runes unpaid", log);
		Assert.Contains("billing: DoubleSouls unpaid", log);
		Assert.Contains("billing: restore", log);
		Assert.Equal(0, Stats.feathers);
		Assert.False(Stats.doubleStars);
		Assert.False(Purchases.products[Purchases.Products.DoubleSouls].purchased || Purchases.products[Purchases.Products.DoubleSouls].pending);
		NoErrors();
	}

	[Fact]
	public void VideoForRune()
	{
		Begin();
		Do("press UI/home Menu", "press UI/menu/store_button Click");
		for (int i = 0; i < 6; i++) Do("press UI/store/scroll/list/video/temp SeeVideo", "wait 1");
		// Six presses give five runes and one Program error, so one press pays nothing; NoErrors
		// is left out because that error is expected.
		Assert.Equal(5, Stats.feathers);
		Assert.Equal(0, SPlayerPrefs.GetInt("seenVideos"));
		Assert.Equal(1, Program.errors);
	}

	[Fact]
	public void NotEnoughRunesPopup()
	{
		Begin();
		Do("press UI/home Menu", "press UI/menu/pinata_button Click", "press PinataCamera/scene/Pinata Buy");
		// With no runes, Buy opens buyRunes; Later returns to the pinata screen, and the popup's
		// own Buy opens the store.
		Assert.True(On("UI/buyRunes"));
		Do("press UI/buyRunes Later");
		Assert.True(!On("UI/buyRunes") && On("UI/pinata"));
		Do("press PinataCamera/scene/Pinata Buy", "press UI/buyRunes Buy");
		Assert.True(On("UI/store"));
		NoErrors();
	}

	[Fact]
	public void OptionsSavedAndSchemeSurvivesRestart()
	{
		Begin();
		Do("press UI/home Menu", "press UI/menu/options_button Click", "press UI/options/music ToggleMusic", "press UI/options/sound ToggleSound",
			"press UI/options/softmode ToggleSmooth", "press UI/options/mode_button ToggleMode", "press UI/options/back_button Back");
		Assert.Equal(new[] { 0, 0, 1 }, new[] { "music", "sound", "smooth" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("Tilt", Txt("UI/options/mode_button/text"));
		// Only the static changes; after Restart it reads Tilt again, so the scheme is reloaded
		// from storage.
		Control.scheme = Control.Scheme.Swipes;
		Restart();
		Assert.Equal(Control.Scheme.Tilt, Control.scheme);
		NoErrors();
	}

	[Fact]
	public void MusicFollowsTheMusicSetting()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		Assert.DoesNotContain("playing FireDanger", Out("screen"));
		Do("press UI/home Menu", "press UI/menu/options_button Click", "press UI/options/sound ToggleSound");
		Assert.Contains("playing Menu", Out("screen"));
		Assert.Contains("playing InGame", Out("press UI GoPlay", "wait 60", "screen"));
		Assert.Contains("playing Menu", Out(Run.Skip(2).Append("screen").ToArray()));
		// Music goes off and sound back on; after Restart no track is reported at any stage, so
		// the music setting is reloaded.
		Do("press UI/results/back_button Menu", "press UI/menu/options_button Click", "press UI/options/music ToggleMusic", "press UI/options/sound ToggleSound");
		Restart();
		Assert.DoesNotContain("playing Menu", Out("screen"));
		Assert.DoesNotContain("playing InGame", Out("press UI GoPlay", "wait 60", "screen"));
		Assert.DoesNotContain("playing Menu", Out(Run.Skip(2).Append("screen").ToArray()));
		NoErrors();
	}

	[Fact]
	public void StatisticsPage()
	{
		Begin();
		Stats.highscore = 4321;
		Stats.recordMetros = 812.7f;
		Stats.games = 3;
		Stats.AddSouls(700);
		Do("press UI/home Menu", "press UI/menu/stats_button Click");
		Assert.Equal("4321", Txt("UI/stats/single/vl1"));
		// 812.7 metres show as "812m": the fraction is cut off, not rounded to 813.
		Assert.Equal("812m", Txt("UI/stats/single/vl3"));
		Assert.Equal("3", Txt("UI/stats/lifetime/vl1"));
		Assert.Equal("700", Txt("UI/stats/lifetime/vl3"));
		NoErrors();
	}

	[Fact]
	public void FacebookLikePaysOnceAndRewardPopupOnResume()
	{
		Begin();
		Stats.GiveTwitter();
		Do("press UI/home Menu", "press UI/menu/store_button Click", "press UI/store/scroll/list/facebook/temp Like", "pause", "resume");
		// The like pays the 500 shown in the popup; GiveTwitter accounts for the other 500 of the
		// 1000.
		Assert.Equal(1000, Stats.souls);
		Assert.True(On("UI/getGenericReward"));
		Assert.Equal("500", Txt("UI/getGenericReward/prize"));
		Assert.False(On("UI/store/scroll/list/facebook"));
		SocialSins.instance.TryFacebook();
		Assert.Equal(1000, Stats.souls);
		NoErrors();
	}

	[Fact]
	public void SharePicture()
	{
		Begin();
		string log = Out("press UI/home Menu", "press UI/menu/stats_button Click", "press UI/stats Share", "wait 2");
		Assert.Contains("Share: " + Localization.GetText(L.STATSFOTOFACE), log);
		Assert.True(SocialSins.instance.fotofade > 0);
		NoErrors();
	}

	[Fact]
	public void SureCloseOnEscape()
	{
		Begin();
		Do("key Escape", "wait 1");
		Assert.True(On("UI/sureClose"));
		Do("press UI/sureClose Yes");
		bool quit = Application.quitRequested;
		// Cleared before asserting, so it is reset even when the assert throws.
		Application.quitRequested = false;
		Assert.True(quit);
		NoErrors();
	}

	[Fact]
	public void FpsWarningKept()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		Do("press UI GoPlay", "wait 30");
		Application.targetFrameRate = 10; // a slow device
		Do("wait 80");
		Assert.True(On("UI/fpswarning"));
		// The warning also pauses the game and saves fpsWarned as 1.
		Assert.True(Control.instance.paused);
		Assert.Equal(1, SPlayerPrefs.GetInt("fpsWarned"));
		NoErrors();
	}

	[Fact]
	public void RateMeAfterThirdRun()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		for (int i = 0; i < 3; i++)
		{
			Do(Run);
			// rateMe appears only after the third run (i == 2).
			Assert.Equal(i == 2, On("UI/rateMe"));
		}
		NoErrors();
	}

	[Fact]
	public void DailyRewardOncePerDay()
	{
		Begin();
		// With days set to yesterday, the next start pays 200 souls with the daily popup; after
		// Continue, a second start on the same day pays nothing.
		SPlayerPrefs.SetInt("days", DailyRewardStats.GetToday() - 1);
		Restart();
		Assert.True(On("UI/daily"));
		Assert.Equal(200, Stats.souls);
		Do("press UI/daily Continue");
		Restart();
		Assert.False(On("UI/daily"));
		Assert.Equal(200, Stats.souls);
		NoErrors();
	}

	[Fact]
	public void RankingReportsScore()
	{
		Begin();
		Stats.highscoreRK = 98765;
		Assert.Contains("Leaderboard highscore: 98765", Out("press UI/home Menu", "press UI/menu/ranking_button Click", "press UI/ranking/leaderboard_button GoRanking"));
		NoErrors();
	}

	[Fact]
	public void PetNotificationScheduled()
	{
		Begin();
		SPlayerPrefs.SetInt("pet3", PetStats.NowSeconds() - 3600);
		Restart();
		// n.time falls between 39590 and 39600 (11 hours, less up to ten seconds of elapsed time),
		// with pet3 stamped an hour before the restart.
		Assert.Equal(3, SPlayerPrefs.GetInt("currentPetNotif"));
		AndroidNotificationBuilder n = SA_Singleton<AndroidNotificationManager>.instance.scheduled.Last();
		Assert.Equal(3, n.id);
		Assert.InRange(n.time, 39590, 39600);
		NoErrors();
	}

	[Fact]
	public void InterstitialAfterRunWhenDue()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		Assert.DoesNotContain("interstitial", Out(Run));
		// Take(3) stops inside the pause, so the 300 slow waits below pass while the run is
		// paused.
		Do(Run.Take(3).ToArray());
		Application.targetFrameRate = 1; // paused for 5 minutes
		Do("wait 300");
		Application.targetFrameRate = 24;
		Assert.Contains("interstitial shown", Out(Run.Skip(3).ToArray()));
		NoErrors();
	}

	[Fact]
	public void DevMessageAtStart()
	{
		Begin();
		Assert.True(On("UI/devMessage"));
		Do("press UI/devMessage Continue");
		Assert.False(On("UI/devMessage"));
		Restart();
		// Continue is not remembered: the message returns on the next start.
		Assert.True(On("UI/devMessage"));
		NoErrors();
	}

	[Fact]
	public void DebugCheatSouls()
	{
		Begin();
		// Each point gets a down and an up; the four clicks add 10000 souls and leave
		// DebugMenu.mode Disabled.
		Do("mouse 700 1270", "down", "up", "mouse 500 1220", "down", "up", "mouse 70 760", "down", "up", "mouse 650 1220", "down", "up");
		Assert.Equal(10000, Stats.souls);
		Assert.Equal(DebugMenu.Mode.Disabled, DebugMenu.mode);
		NoErrors();
	}
}
