/*
 * Drives whole runs through scripted input, then checks Control, LevelSystem, Stats and the UI
 * text under StoreGeneral. Play starts a run with the tutorial flag set, Put spawns pooled
 * entities in a lane relative to the player, Swipe performs one drag, and Steer picks a lane every
 * frame so a run can go on without dying. Death tests go through Die, then press through the
 * save-me, jackpot and results screens in the order the game shows them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
	static Control C => Control.instance;
	static LevelSystem LS => LevelSystem.instance;
	static StoreGeneral SG => StoreGeneral.instance;

	static string Txt(Component c, string path) { return c.transform.Find(path).GetComponent<Text>().text; }

	/// <summary>
	/// The tutorial pref is set to 1 before pressing play, so the run skips the tutorial;
	/// TutorialOnFirstRun leaves it unset and gets the tutorial. The 25-frame wait lets the run
	/// start.
	/// </summary>
	static void Play() { Begin(); PlayerPrefs.SetInt("tutorial", 1); Do("press UI/home/play_button GoPlay", "wait 25"); }

	// Places an entity the way Flow does, in a lane, ahead of the player.
	static GameObject Put(string name, float dy = 2, int lane = 1)
	{
		// x is (lane - 1) times two thirds of the limit: lane 0 sits at -2/3 limit, lane 1 at the
		// centre and lane 2 at +2/3 limit. dy is measured from the player's current height.
		return PoolMaster.SpawnReference("Entities", name, new Vector3((lane - 1) * Control.limit * 2 / 3, C.player.transform.position.y + dy), Quaternion.identity);
	}

	/// <summary>
	/// One full drag from screen point (360, 600). A positive dx moves one lane right and a
	/// negative dx one lane left, as SwipeChangesLane checks.
	/// </summary>
	static void Swipe(int dx) { Do("mouse 360 600", "down", "press Control InitializeDrag", $"drag {360 + dx} 600", "up"); }

	// Plays like a player: goes to the lane of the next soul, or away from the next obstacle.
	static void Steer(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			float py = C.player.transform.position.y;
			// Only objects from half a unit behind the player to six units ahead count, nearest
			// first, so objects already passed or far off do not steer.
			GameObject[] ahead(string tag) => GameObject.FindGameObjectsWithTag(tag).Where(g => g.transform.position.y > py - .5f && g.transform.position.y < py + 6).OrderBy(g => g.transform.position.y).ToArray();
			// Inverts Put's spacing: x is divided by the lane width, rounded, and 1 is added, so x
			// = -2/3 limit gives lane 0.
			int Lane(GameObject g) => Mathf.RoundToInt(g.transform.position.x / (Control.limit * 2 / 3)) + 1;
			var blocked = ahead("Brick").Concat(ahead("Enemy")).Select(Lane).ToList();
			GameObject s = ahead("Soul").FirstOrDefault(g => !blocked.Contains(Lane(g)));
			// Without a reachable soul, the free lane closest to the current one is taken, and
			// ties go to the lower lane because OrderBy keeps input order. The l == 2 clause makes
			// lane 2 a last resort, so First never throws. From lane 1 with lanes 1 and 2 blocked
			// this gives 0; with all three blocked it gives 2.
			int lane = s != null ? Lane(s) : Enumerable.Range(0, 3).OrderBy(l => Mathf.Abs(l - C.currentTarget)).First(l => !blocked.Contains(l) || l == 2);
			// A swipe moves only one lane, so a lane two away is reached over two iterations. When
			// the player is already in that lane, the loop just advances a frame.
			if (lane != C.currentTarget) Swipe(lane > C.currentTarget ? 100 : -100); else Do("wait 1");
		}
	}

	[Fact]
	public void SelectCharacterOnTheWheel()
	{
		Begin();
		Stats.AddSouls(10000);
		Stats.BuyCharacter(2);
		// One drag on the character wheel lands on Greed, which is not yet bought. Play is hidden,
		// the buy button shows its price, and the saved choice stays 0.
		Do("touch runa/touch", "drag 600 500", "release", "wait 2");
		Assert.Equal(Home.Character.Greed, Home.character);
		Assert.False(SG.home.transform.Find("play_button").gameObject.activeSelf);
		Assert.Equal("10000", Txt(SG.home, "buy_button/text"));
		Assert.Equal(0, SPlayerPrefs.GetInt("selectedChar"));
		// A second drag reaches Envy, bought as index 2, so it is selected, saved and playable.
		Do("touch runa/touch", "drag 600 500", "release", "wait 2");
		Assert.Equal(Home.Character.Envy, Home.realcharacter);
		Assert.Equal(2, SPlayerPrefs.GetInt("selectedChar"));
		Assert.True(SG.home.transform.Find("play_button").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BuyCharacter()
	{
		Begin();
		Stats.AddSouls(12000);
		// The first drag lands on the character at index 1. Buying from 12000 souls and confirming
		// leaves 2000, so it costs 10000, and it becomes the selected one.
		Do("touch runa/touch", "drag 600 500", "release", "wait 2", "press UI/home/buy_button Buy");
		Assert.False(SG.home.transform.Find("buy_button").gameObject.activeSelf);
		Do("press UI/home/confirm_button Confirm");
		Assert.Equal(2000, Stats.souls);
		Assert.Equal(1, SPlayerPrefs.GetInt("bought1"));
		Assert.Equal(1, SPlayerPrefs.GetInt("selectedChar"));
		Assert.True(Stats.CharacterUnlocked(1) && SG.home.transform.Find("play_button").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void ChooseRunPetOrNoPetsPopup()
	{
		Begin();
		// With no pets, the selector shows the nopet popup instead, and the run pet stays -1.
		Do("press UI/home PetSelector");
		Assert.True(SG.nopet.gameObject.activeSelf);
		Assert.Equal(-1, PetStats.pet);
		Do("press UI/nopet Open");
		Assert.True(SG.pinata.gameObject.activeSelf);
		PetStats.OpenEgg(2);
		PetStats.OpenEgg(5);
		// After eggs 2 and 5 are opened, the selector saves pet 5 and shows entry 5 of the pet
		// prefab's sprite list on the character.
		Do("press UI/pinata Back", "wait 30", "press UI/home PetSelector");
		Assert.Equal(5, SPlayerPrefs.GetInt("pet"));
		Assert.Same(Scene.Find("Prefabs/pet").GetComponent<Pet>().possiblePets[5], Scene.Find("runa/pet").GetComponent<SpriteRenderer>().sprite);
		PlayerPrefs.SetInt("tutorial", 1);
		Do("press UI GoPlay", "wait 20");
		Assert.Single(Pet.pets);
		NoErrors();
	}

	[Fact]
	public void PlayRun()
	{
		Play();
		Assert.True(StoreGeneral.inGame && SG.hud.gameObject.activeSelf);
		Steer(90);
		Assert.True(LS.metros > 60 && C.total > 0);
		Assert.Equal(LS.metros.ToString("0.00") + " m", Txt(SG.hud, "metros"));
		Assert.Equal(C.total.ToString(), Txt(SG.hud, "souls"));
		// Points are souls times three plus distance, truncated together, plus bonus points: 10
		// souls at 65.4 m with 100 bonus show 195.
		Assert.Equal(((int)(C.total * 3 + LS.metros) + C.bonusPoints).ToString(), Txt(SG.hud, "points"));
		NoErrors();
	}

	[Fact]
	public void DistanceMarkerAt250m()
	{
		Play();
		Steer(60);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Bar"), b => Txt(b.GetComponent<RecordBar>(), "Canvas/text") == "250");
		NoErrors();
	}

	[Fact]
	public void TutorialOnFirstRun()
	{
		Begin();
		// The tutorial pref is left unset, so this run starts the tutorial, and its first message
		// stays up until the first swipe.
		Do("press UI GoPlay", "wait 20");
		Tutorial t = SG.tutorial;
		Assert.True(Tutorial.running && t.gameObject.activeSelf && t.text);
		Assert.True(t.transform.Find("mes/0").gameObject.activeSelf);
		Swipe(100);
		Assert.False(t.text || t.transform.Find("mes/0").gameObject.activeSelf);
		Steer(450);
		Assert.Equal(1, t.step);
		NoErrors();
	}

	[Fact]
	public void SwipeChangesLane()
	{
		Play();
		Swipe(100);
		Do("wait 10");
		Assert.Equal(2, C.currentTarget);
		// Lane 2 sits at two thirds of the limit; the ten-frame wait lets the player finish moving
		// there.
		Assert.Equal(Control.limit * 2 / 3, C.player.transform.position.x, 2);
		Swipe(-100);
		Swipe(-100);
		Do("wait 10");
		Assert.Equal(0, C.currentTarget);
		Assert.Equal(-Control.limit * 2 / 3, C.player.transform.position.x, 2);
		// A left swipe from lane 0 wraps to lane 2 and shows the Doppleganger.
		Swipe(-100);
		Assert.Equal(2, C.currentTarget);
		Assert.True(Doppleganger.instance.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TiltSteers()
	{
		Begin();
		PlayerPrefs.SetInt("tutorial", 1);
		// ToggleMode in the options switches the control scheme to tilt before the run. Tilting
		// 0.3 then puts the player in lane 2, and -0.3 in lane 0.
		Do("press UI/home Menu", "press UI/menu/options_button Click", "press UI/options ToggleMode", "press UI GoPlay", "wait 15", "tilt 0.3", "wait 10");
		Assert.Equal(Control.Scheme.Tilt, Control.scheme);
		Assert.Equal(2, C.currentTarget);
		Assert.True(C.player.transform.position.x > 2);
		Do("tilt -0.3", "wait 15");
		Assert.Equal(0, C.currentTarget);
		Assert.True(C.player.transform.position.x < -2);
		NoErrors();
	}

	[Fact]
	public void DashThroughBricksAndEnemies()
	{
		Play();
		GameObject b = Put("brick", 1.5f);
		// The dash meets the brick 1.5 units ahead within ten frames: it is deactivated, 100 bonus
		// points are added and no danger is set.
		Do("press Control Action", "wait 10");
		Assert.False(b.activeSelf);
		Assert.Equal(100, C.bonusPoints);
		Assert.False(C.danger);
		Do("wait 10");
		GameObject m = Put("mummy", 1.5f);
		Do("press Control Action", "wait 30");
		Assert.False(m.activeSelf);
		Assert.Equal(1, C.enemiesKilled);
		Assert.True(C.total >= 5);
		Assert.False(C.danger || Control.dead);
		NoErrors();
	}

	[Fact]
	public void RespawnedEntitiesAndWallBricksStartFresh()
	{
		Play();
		string[] names = { "puf", "brick", "fireball" };
		// A magnet picked up first marks entities placed afterwards as already magnetized. The
		// loops below check that despawning and reusing an instance clears that flag.
		Put("magnet", 1);
		Do("wait 15");
		GameObject[] used = names.Select(n => Put(n, 4)).ToArray();
		Do("wait 1");
		foreach (GameObject g in used)
		{
			Assert.True(g.GetComponent<Entity>().alreadyMagnetized);
			PoolMaster.Despawn(g);
		}
		for (int i = 0; i < names.Length; i++)
		{
			Assert.Same(used[i], Put(names[i], 4));
			Assert.False(used[i].GetComponent<Entity>().alreadyMagnetized);
		}
		// a wall brick struck by thunder leaves its wall: reused, it is not broken with the wall
		Flow.instance.DoWall();
		Brick[] wall = GameObject.FindGameObjectsWithTag("Brick").Select(g => g.GetComponent<Brick>()).Where(b => b != null && b.hive != null).ToArray();
		Assert.Equal(5, wall.Length);
		// Thunder takes wall[0] out of its hive and back to the pool, so the next Put brick reuses
		// it with no hive.
		wall[0].gameObject.SendMessage("ThunderStruck", true);
		GameObject again = Put("brick", 4);
		Assert.Same(wall[0].gameObject, again);
		Assert.Null(wall[0].hive);
		// Hitting wall[1] breaks the bricks still in the wall, here wall[1] and wall[4], but not
		// the reused brick that left it.
		wall[1].hive.Hit(wall[1]);
		Assert.True(again.activeSelf);
		Assert.False(wall[1].gameObject.activeSelf || wall[4].gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void CollectSoulsStreak()
	{
		Play();
		Streak k = new Streak(3);
		// The three souls share one Streak of length 3. With the golden soul, the run ends with 18
		// souls and 3 bonus points, and the dash meter reads 4/150 after the four pickups.
		for (int i = 0; i < 3; i++) Put("soul", 1 + i * .6f).GetComponent<Soul>().streak = k;
		Put("goldensoul", 3.5f);
		Do("wait 40");
		Assert.Equal(18, C.total);
		Assert.Equal(3, C.bonusPoints);
		Assert.Equal(4f / 150, C.dash, 4);
		Assert.Equal("18", Txt(SG.hud, "souls"));
		NoErrors();
	}

	[Fact]
	public void HitStumblesThenKills()
	{
		Play();
		C.dash = .3f;
		Put("brick", 1);
		Do("wait 15");
		// The first hit only stumbles: danger is set, the dash meter empties, the fire notice pref
		// is set and the hud shows the message.
		Assert.True(C.danger && !Control.dead);
		Assert.Equal(0, C.dash);
		Assert.Equal(1, PlayerPrefs.GetInt("notifFire"));
		Assert.Equal(Localization.GetCapitalized(131, 200, true), Txt(SG.hud, "message"));
		Put("brick", 1);
		Do("wait 15");
		// A second brick 15 frames later does not kill. A third after a further 40 frames does,
		// and the save-me menu follows.
		Assert.False(Control.dead);
		Do("wait 40");
		Put("brick", 1);
		Do("wait 15");
		Assert.True(Control.dead);
		Do("wait 25");
		Assert.True(SG.saveme.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void PickPowerups()
	{
		Play();
		Put("thunder", 1);
		GameObject m = Put("mummy", 6);
		// The thunder picked up one unit ahead clears the mummy six units ahead, without the
		// player dying, and counts as a kill.
		Do("wait 40");
		Assert.False(m.activeSelf || Control.dead);
		Assert.Equal(1, C.enemiesKilled);
		Put("magnet", 1);
		Put("wing", 2.5f);
		GameObject box = Put("box", 4);
		string res = box.GetComponent<Box>().res;
		Do("wait 20");
		Assert.True(Control.magnetic && C.wings);
		Assert.False(box.activeSelf);
		// The box's res names either a pet, checked by pet count, or an object that must exist
		// after opening.
		Assert.True(res == "pet" ? Pet.pets.Count == 1 : GameObject.Find(res) != null);
		NoErrors();
	}

	[Fact]
	public void PickRunePinataAndCake()
	{
		Play();
		Put("feather", 1);
		Put("pinataingame", 2);
		Put("pastelin", 3);
		Do("wait 25");
		Assert.Equal(1, Stats.feathers);
		Assert.Equal(1, C.totalFeathers);
		Assert.Equal(1, Stats.pinatas);
		Assert.True(Flow.instance.pinataGiven);
		// The feather counts both in saved runes and in the run total, and the pinata sets Flow's
		// pinataGiven flag.
		Assert.Equal(75, C.bonusPoints);
		NoErrors();
	}

	[Fact]
	public void StartDashAppliedOncePerRun()
	{
		Begin();
		Stats.AddSouls(10000);
		Stats.BuyCharacter(2);
		Do("press UI/home Powerups", "press UI/powerups/powerups/container/powerup0 Use");
		Assert.Equal(BoostsStats.Boost.StartDash, BoostsStats.equip.Single());
		// quitting the tutorial arms Tutorial.resetBoosts
		Do("press UI GoPlay", "wait 25");
		Swipe(100);
		Do("press Control PauseToggle true", "press UI/pause Quit", "wait 30");
		Assert.True(SG.tutorial.resetBoosts);
		PlayerPrefs.SetInt("tutorial", 1);
		Do("press UI GoPlay", "wait 25");
		// With the tutorial flag now set, the second run starts the equipped boost: iDash is
		// positive while initialDash is false.
		Assert.True(C.iDash > 0 && !C.initialDash);
		// Waits at most 300 frames, so a start dash that never drains fails the assertion instead
		// of looping forever.
		for (int i = 0; i < 300 && C.iDash > 0; i++) Do("wait 1");
		Assert.True(C.iDash <= 0);
		// A fever triggered after the start dash has drained must not restart it.
		C.dash = .999f;
		Put("soul", 1);
		Do("wait 40");
		Assert.True(LS.onBonusVisually);
		Assert.True(C.iDash <= 0 && !C.initialDash);
		NoErrors();
	}

	[Fact]
	public void FeverPortal()
	{
		Play();
		// A nearly full dash meter plus one soul starts a fever. The fever counter, the hud badge
		// and the saved total each reach 1.
		C.dash = .999f;
		Put("soul", 1);
		Do("wait 15");
		Assert.Equal(1, C.fevers);
		Assert.True(SG.hud.transform.Find("fever").gameObject.activeSelf);
		Assert.Equal(1, Stats.totalfevers);
		Do("wait 20");
		Assert.True(LS.onBonusVisually && LS.bonusTime > 8);
		Do("wait 250");
		Assert.True(Flow.instance.PortalPresent());
		// Waits up to 200 frames for bonus mode to end, with the run still alive afterwards.
		for (int i = 0; i < 200 && LS.onBonusVisually; i++) Do("wait 1");
		Assert.False(LS.onBonusVisually);
		Assert.True(StoreGeneral.inGame && !Control.dead);
		NoErrors();
	}

	[Fact]
	public void GreenFire()
	{
		Play();
		// With 25 green-fire enemies and dash at .45, green fire is first announced through
		// m_greenfire and turns on 100 frames later. A brick still kills the player while it is
		// on.
		LS.greenFireEnemies = 25;
		C.dash = .45f;
		Do("wait 2");
		Assert.True(LS.m_greenfire && !LS.greenFire);
		Assert.Equal(Localization.GetCapitalized(136, 200), Txt(SG.hud, "message"));
		Assert.Equal(1, PlayerPrefs.GetInt("notifGFire"));
		Do("wait 100");
		Assert.True(LS.greenFire && C.gfire.activeSelf);
		Put("brick", 3);
		Do("wait 20");
		Assert.True(Control.dead);
		NoErrors();
	}

	/// <summary>
	/// A megabrick one unit ahead, followed by 45 frames, ends the run and brings up the save-me
	/// menu.
	/// </summary>
	static void Die() { Put("megabrick", 1); Do("wait 45"); }

	[Fact]
	public void DieThenSaveMeWithRunes()
	{
		Play();
		Die();
		Assert.True(Control.dead && SG.saveme.gameObject.activeSelf);
		// With no runes, paying opens the rune shop. After Later, 3 runes pay the first price of
		// 1, and the jackpot wheel replaces the save-me menu.
		Do("press UI/saveme PayFeathers");
		Assert.True(SG.buyRunes.gameObject.activeSelf);
		Do("press UI/buyRunes Later");
		Stats.AddFeathers(3);
		Do("press UI/saveme PayFeathers");
		Assert.Equal(2, Stats.feathers);
		Assert.Equal(1, Stats.totalSavemes);
		Assert.True(SG.jackpot.gameObject.activeSelf && !SG.saveme.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void FreeReviveByVideo()
	{
		Play();
		Die();
		Assert.True(SG.saveme.transform.Find("saveme_free").gameObject.activeSelf);
		// Taking the free revive offered on the first death sets free_restart, opens the jackpot
		// and restores a time scale of 1.
		Do("press UI/saveme FreeRestart", "wait 2");
		Assert.True(C.free_restart && SG.jackpot.gameObject.activeSelf && !SG.saveme.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void JackpotWheelPrize()
	{
		Play();
		Die();
		Do("press UI/saveme FreeRestart", "wait 2", "touch Jackpot", "drag 360 900", "drag 360 1100", "release");
		WheelMenu w = SG.jackpot;
		// The drags spin the wheel; the loop waits up to 400 frames for the play button to appear.
		for (int i = 0; i < 400 && !w.button.activeSelf; i++) Do("wait 1");
		string shown = w.price1.GetComponent<Text>().text;
		// The prize is found by matching both its text and its icon. Indices 2 and 4 use icon 0,
		// and Single fails unless exactly one index matches.
		int k = Enumerable.Range(0, 7).Single(i => w.GetPrizeText(i) == shown && w.price2.GetComponent<Image>().sprite == w.icons[i == 2 || i == 4 ? 0 : i]);
		int total = C.total, feathers = Stats.feathers;
		Do("press UI/jackpot/play_button PlayButton", "wait 30");
		Assert.False(Control.dead || w.gameObject.activeSelf);
		Assert.Equal(1, C.restarts);
		// Prizes 1, 3, 5 and 6 grant runes, wings, thunder or magnet. Every other index must add
		// at least its wheel value in souls.
		Assert.True(k switch
		{
			1 => Stats.feathers == feathers + 3,
			3 => C.wings,
			5 => C.player.transform.Find("thunder/CFX_ElectricGround").GetComponent<ParticleSystem>().emissionRate > 0,
			6 => Control.magnetic,
			_ => C.total >= total + Skills.GetWheelPrizeValue(k)
		});
		NoErrors();
	}

	[Fact]
	public void DeclineShowsResultsAndRecords()
	{
		Play();
		Put("goldensoul", 1);
		Do("wait 30");
		Die();
		float m = LS.metros;
		int points = C.points;
		// Declining with Over ends the run: souls are banked, one game is counted, and distance
		// and score become the records with the new-record badge.
		Do("press UI/saveme Over", "wait 30");
		Assert.True(SG.results.gameObject.activeSelf && !StoreGeneral.inGame);
		Assert.Equal(15, Stats.souls);
		Assert.Equal(1, Stats.games);
		Assert.Equal(m, Stats.recordMetros);
		Assert.Equal(points, Stats.highscore);
		Assert.Equal("15", Txt(SG.results, "c/c/stats/souls"));
		// The results show distance with one decimal, while the hud uses two.
		Assert.Equal(m.ToString("0.0"), Txt(SG.results, "c/c/stats/distance"));
		Assert.Equal(points.ToString(), Txt(SG.results, "c/c/stats/score"));
		Assert.Equal(Localization.GetText(90), Txt(SG.results, "c/c/stats/score_title"));
		Assert.True(SG.results.transform.Find("c/c/stats/new_record").GetComponent<Image>().enabled);
		Assert.Contains("UI/results/c/c/missions/gMission0/name: " + MissionManagement.sessionMissions[0].GetTitle(), Out("screen"));
		NoErrors();
	}

	[Fact]
	public void PauseResumeQuit()
	{
		Play();
		Do("press Control PauseToggle true");
		float m = LS.metros;
		Do("wait 10");
		// Pausing stops time and distance, hides the pause button and lists the session missions
		// in the pause menu.
		Assert.True(C.paused && SG.pause.gameObject.activeSelf && Time.timeScale == 0);
		Assert.Equal(m, LS.metros);
		Assert.False(SG.hud.transform.Find("pause_button").gameObject.activeSelf);
		Assert.Contains("UI/pause/missionsC/missions/mission0/description: " + MissionManagement.sessionMissions[0].GetDescription(), Out("screen"));
		Do("press UI/pause Unpause", "wait 5");
		// Unpausing starts a countdown that reads 3 after five frames; 40 frames later, play and
		// distance have resumed.
		Assert.Equal("3", Txt(SG.pause, "pause"));
		Do("wait 40");
		Assert.True(!C.paused && Time.timeScale == 1 && LS.metros > m);
		// Quitting from pause still leads to results and counts the game.
		Do("press Control PauseToggle true", "press UI/pause Quit", "wait 30");
		Assert.True(SG.results.gameObject.activeSelf);
		Assert.Equal(1, Stats.games);
		NoErrors();
	}
}
