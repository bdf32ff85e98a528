/*
 * Calls the rule classes directly (missions, localization, stats, boosts, pets) and checks the
 * values they return or save. The tests that skip Begin run one wait first, except the
 * mission-level and localization tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using V = MissionManagement.Values;

public class RulesTests : GameTest
{
	[Fact]
	public void MissionLevelsAndProgress()
	{
		// Counts 0 and 1 give level 1, 2 and 5 give level 2, 6 gives level 3, 49 gives level 7,
		// and 50 gives -1.
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 7, -1 }, new[] { 0, 1, 2, 5, 6, 49, 50 }.Select(n => MissionManagement.GetLevel(n)));
		// Fits level 1 spanning counts 0–1 and level 2 spanning 2–5: a count of 1 is 1/2 = .5, and
		// a count of 3 is (3 - 2)/4 = .25.
		Assert.Equal(new[] { 0f, .5f, .25f, 1f }, new[] { 0, 1, 3, 50 }.Select(n => MissionManagement.GetLevelProgress(n)));
		for (int i = 0; i < 3; i++) MissionManagement.missions[i].Complete();
		// Unfinished missions are listed from the lowest id, three here: 3, 4, 5.
		Assert.Equal(new[] { 3, 4, 5 }, MissionManagement.GetCurrent().Select(m => m.GetID()));
		Assert.Equal("1", MissionManagement.GetLevelText());
		foreach (Mission m in MissionManagement.missions) m.Complete();
		Assert.Empty(MissionManagement.GetCurrent());
		Assert.Equal("MAX", MissionManagement.GetLevelText());
	}

	[Fact]
	public void MissionProcessingByType()
	{
		Do("wait 1");
		var s = new Session();
		s.MEvent(Session.Events.KillEnemy, 0);
		s.MEvent(Session.Events.KillEnemy, 1);
		var kills = new Mission(1, V.Kills, true, 25);
		var demons = new Mission(13, V.Kills, true, 25, MissionManagement.Specific.Demon);
		// Each Process adds the session's kills again: two kills processed twice give 4, saved as
		// m1, while the Demon mission counts only one of them.
		kills.Process(s);
		kills.Process(s);
		demons.Process(s);
		Assert.Equal((4, 1, 4), (kills.valm, demons.valm, SPlayerPrefs.GetInt("m1")));

		var metros = new Mission(0, V.Metros, false, 500);
		LevelSystem.instance.metros = 499;
		// 499 of 500 counts nothing; 30000 completes the mission, with valm capped at 500.
		metros.ProcessSafe(s);
		Assert.Equal(0, metros.valm);
		LevelSystem.instance.metros = 30000;
		metros.ProcessSafe(s);
		Assert.Equal(500, metros.valm);

		Stats.AddSouls(1000);
		var lifetime = new Mission(15, V.LifetimeSouls, false, 50000);
		lifetime.ProcessSafe(s);
		Assert.Equal(1000, lifetime.valm);

		var greed = new Mission(10, V.Metros, true, 25000, MissionManagement.Specific.GreedorGluttony);
		// Stays 0 with the default character; as Greed, the session's 30000 metres pass 25000 at
		// once.
		greed.ProcessSafe(s);
		Assert.Equal(0, greed.valm);
		Home.character = Home.Character.Greed;
		greed.ProcessSafe(s);
		Assert.True(greed.completed);

		var noShield = new Mission(37, V.Metros, false, 5000, MissionManagement.Specific.NoShield);
		BoostsStats.m_equip.Add(BoostsStats.Boost.Shield);
		// With Shield equipped nothing counts; once it is cleared, the 30000 metres complete the
		// 5000 target.
		noShield.ProcessSafe(s);
		Assert.Equal(0, noShield.valm);
		BoostsStats.m_equip.Clear();
		noShield.ProcessSafe(s);
		Assert.True(noShield.completed);
	}

	[Fact]
	public void LocalizationPluralsAndCapitals()
	{
		// true selects the plural form; 0 gives "ERR" and an unknown id gives "NOT FOUND".
		Assert.Equal("Run {0} meter", Localization.GetText(140));
		Assert.Equal("Run {0} meters", Localization.GetText(140, true));
		Assert.Equal("Get a piñata", Localization.GetText(146));
		Assert.Equal("Get {0} piñatas", Localization.GetText(146, true));
		Assert.Equal("Wrath", Localization.GetText(1, true));
		Assert.Equal("ERR", Localization.GetText(0));
		Assert.Equal("NOT FOUND", Localization.GetText(100000));
		Assert.Equal("<size=40>S</size>tart <size=40>D</size>ash", Localization.GetCapitalized(10, 40));
		Assert.Equal("<size=69>S</size>tart <size=69>D</size>ash", Localization.GetCapitalized(10, 40, true));
	}

	[Fact]
	public void StatsRecordsAndCharacterPrices()
	{
		Do("wait 1");
		Stats.AddSouls(9999);
		// Character 3 costs 10000: 9999 fails without spending, and one more soul buys it.
		Assert.False(Stats.BuyCharacter(3));
		Assert.Equal(9999, Stats.souls);
		Assert.False(Stats.CharacterUnlocked(3));
		Stats.AddSouls(1);
		Assert.True(Stats.BuyCharacter(3));
		Assert.Equal((0, 1, 2), (Stats.souls, SPlayerPrefs.GetInt("bought3"), Stats.UnlockedCharacterCount()));
		Assert.True(Stats.CharacterUnlocked(3));

		Control c = Control.instance;
		LevelSystem ls = LevelSystem.instance;
		c.total = 100;
		ls.metros = 300;
		// Read before EndGame: total 100 and metros 300 give 600 points, which stays the highscore
		// after the smaller second run.
		int points = c.points;
		Stats.EndGame();
		ls.UpdateData();
		c.total = 50;
		ls.metros = 200;
		Stats.EndGame();
		ls.UpdateData();
		// souls 150 is the runs' 100 + 50, and totalsouls 10150 = 9999 + 1 + 100 + 50, so spending
		// on character 3 does not lower it.
		Assert.Equal((150, 500, 10150), (Stats.souls, Stats.totalmetros, Stats.totalsouls));
		// recordMetros keeps the better 300, lastRound the latest 200, and averageMetros is (300 +
		// 200) / 2 = 250 over 2 games.
		Assert.Equal((300f, 200f, 250f, 2), (Stats.recordMetros, Stats.lastRound, Stats.averageMetros, Stats.games));
		Assert.Equal((600, 600, 100), (points, Stats.highscore, Stats.recordSouls));
		Stats.doubleStars = true;
		Stats.AddSouls(10);
		Stats.AddSouls(-10);
		// Net +10 over 150: consistent with the gain doubled to 20 and the loss taken as 10.
		Assert.Equal(160, Stats.souls);
	}

	[Fact]
	public void BoostSlotsAndUnlocks()
	{
		Begin();
		BoostsStats.Equip(BoostsStats.Boost.StartDash);
		BoostsStats.Equip(BoostsStats.Boost.FinalDash);
		Assert.Equal(new[] { BoostsStats.Boost.StartDash }, BoostsStats.equip);
		Stats.AddSouls(49999);
		// Slot 2 costs 50000: 49999 fails, and one more soul buys it, leaving 0.
		BoostsStats.BuyExtraSlot2();
		Assert.False(BoostsStats.slotExtra2);
		Stats.AddSouls(1);
		BoostsStats.BuyExtraSlot2();
		Assert.True(BoostsStats.slotExtra2);
		Assert.Equal(0, Stats.souls);
		BoostsStats.Equip(BoostsStats.Boost.StartDash);
		BoostsStats.Equip(BoostsStats.Boost.FinalDash);
		BoostsStats.Equip(BoostsStats.Boost.Shield);
		Assert.Equal(new[] { BoostsStats.Boost.StartDash, BoostsStats.Boost.FinalDash }, BoostsStats.equip);
		BoostsStats.UnEquip(2);
		BoostsStats.Initialize();
		// After UnEquip(2) and a reload by Initialize, only StartDash is equipped, and slotExtra2
		// survives the reload.
		Assert.Equal(new[] { BoostsStats.Boost.StartDash }, BoostsStats.equip);
		Assert.True(BoostsStats.slotExtra2);

		Do("press UI/home Powerups", "press UI/powerups/powerups/container/powerup3 Use");
		// powerup3 stays unequipped until character 1 is bought; then Ankh takes the second slot.
		Assert.Single(BoostsStats.equip);
		Stats.AddSouls(10000);
		Stats.BuyCharacter(1);
		Do("press UI/powerups/powerups/container/powerup3 Use");
		Assert.Equal(BoostsStats.Boost.Ankh, BoostsStats.equip[1]);
		NoErrors();
	}

	[Fact]
	public void PetRewardTimes()
	{
		Do("wait 1");
		PetStats.Collect(0);
		Assert.Equal(0, Stats.souls);
		int now = PetStats.NowSeconds();
		// pet0, one minute short of 8 hours, is not yet available and pays nothing.
		SPlayerPrefs.SetInt("pet0", now - 8 * 3600 + 60);
		SPlayerPrefs.SetInt("pet4", now - 12 * 3600);
		PetStats.Initialize();
		Assert.False(PetStats.CollectAvailable(0));
		PetStats.Collect(0);
		Assert.Equal(0, Stats.souls);
		PetStats.Collect(4);
		PetStats.Collect(4);
		// pet4 at 12 hours pays one rune, and the second Collect straight after adds none.
		Assert.Equal(1, Stats.feathers);
		SPlayerPrefs.SetInt("pet0", now - 8 * 3600);
		PetStats.Initialize();
		PetStats.Collect(0);
		Assert.Equal(250, Stats.souls);
		Assert.Equal(new[] { 0, 4 }, PetStats.GetAvailablePets());
		PetStats.pet = 2;
		// A pet outside the available list is not kept: setting 2 reads back as -1.
		Assert.Equal(-1, PetStats.pet);
	}
}
