/*
 * Checks run rules without playing a run: the save-me price and free badge, the wheel prizes with
 * and without the Wheel skill and what each prize grants, reuse of despawned pool objects, and
 * buying a skill first in souls, then in runes, up to its cap. Each test sets fields of
 * Control.instance or Stats directly, calls the menu or store method, and reads back UI text or
 * counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunRulesTests : GameTest
{
	static Control C => Control.instance;

	[Fact]
	public void SavemePriceDoublesLessOneAfterFreeRevive()
	{
		Do("wait 1");
		SavemeMenu s = StoreGeneral.instance.saveme;
		// Each case is (restarts, free_restart, expected price). The price is 2 to the power of
		// restarts, one power lower after a free revive: (3,false) gives 8, (2,true) gives 2, and
		// (0,true) still gives 1.
		foreach (var (restarts, free, price) in new[] { (0, false, 1), (1, false, 2), (3, false, 8), (2, true, 2), (0, true, 1) })
		{
			C.restarts = restarts;
			C.free_restart = free;
			s.Show();
			Assert.Equal(price.ToString(), s.transform.Find("saveme2/price").GetComponent<Text>().text);
			Assert.Equal(restarts == 0 && !free, s.transform.Find("saveme_free").gameObject.activeSelf);
		}
		Stats.AddFeathers(10);
		C.restarts = 3;
		C.free_restart = false;
		s.Show();
		s.PayFeathers();
		Assert.Equal(2, Stats.feathers);
		Assert.Equal(1, Stats.totalSavemes);
	}

	[Fact]
	public void WheelPrizeValues()
	{
		WheelMenu w = StoreGeneral.instance.jackpot;
		int[] values = { 50, 3, 100, 10, 250, 10, 10 };
		for (int i = 0; i < 7; i++)
			Assert.Equal(values[i] + (i == 3 || i > 4 ? "'" : ""), w.GetPrizeText(i));
		Stats.AddSouls(2500);
		Assert.True(Skills.Buy(Skills.Skill.Wheel));
		// With the Wheel skill each value rises by a tenth, for example 50 to 55 and 250 to 275.
		// The 3 at index 1 stays 3.
		Assert.Equal(new[] { 55, 3, 110, 11, 275, 11, 11 }, Enumerable.Range(0, 7).Select(Skills.GetWheelPrizeValue));
		C.ApplyWheelPrice(4);
		Assert.Equal(275, C.total);
		C.ApplyWheelPrice(1);
		Assert.Equal(3, Stats.feathers);
		C.ApplyWheelPrice(3);
		C.ApplyWheelPrice(6);
		C.ApplyWheelPrice(5);
		Do("wait 1");
		Assert.True(C.wings && Control.magnetic);
		Assert.Equal(200, C.player.transform.Find("thunder/CFX_ElectricGround").GetComponent<ParticleSystem>().emissionRate);
	}

	[Fact]
	public void PoolReusesDespawnedInstances()
	{
		GameObject a = PoolMaster.SpawnReference("Entities", "brick", Vector3.up, Quaternion.identity);
		GameObject b = PoolMaster.SpawnReference("Entities", "brick", Vector3.up, Quaternion.identity);
		Assert.NotSame(a, b);
		PoolMaster.Despawn(a);
		Assert.False(a.activeSelf);
		PoolMaster.Despawn(null);
		GameObject c = PoolMaster.SpawnReference("Entities", "brick", new Vector3(1, 2, 0), Quaternion.identity);
		Assert.Same(a, c);
		Assert.True(c.activeSelf);
		Assert.Equal(new Vector3(1, 2, 0), c.transform.position);
		Assert.Equal(2, PoolMaster.GetPool("Entities").instances.Count(g => g.name == "brick"));
	}

	[Fact]
	public void SkillCostsInSoulsThenRunesUpToMax()
	{
		Skills.Skill m = Skills.Skill.Magnet;
		Stats.AddSouls(249);
		Assert.False(Skills.Buy(m));
		Stats.AddSouls(1);
		Assert.True(Skills.Buy(m));
		Assert.Equal(0, Stats.souls);
		Assert.Equal(8.8f, Skills.GetMagnetLength(), 3);
		// Level 6 is written straight to prefs and the scene is reloaded, so the next level is
		// priced in runes: 24 feathers are refused and 25 buy level 7.
		SPlayerPrefs.SetInt("sklevel3", 6);
		PlayerLoop.Reset();
		Scene.Load();
		Stats.AddFeathers(24);
		Assert.False(Skills.Buy(m));
		Stats.AddFeathers(1);
		Assert.True(Skills.Buy(m));
		Assert.Equal(0, Stats.feathers);
		Assert.Equal(7, SPlayerPrefs.GetInt("sklevel3"));
		Stats.AddSouls(100000);
		Stats.AddFeathers(100);
		// At level 7 Buy fails even with ample souls and feathers, spends nothing, and progress
		// reads 1.
		Assert.False(Skills.Buy(m));
		Assert.Equal(100000, Stats.souls);
		Assert.Equal(100, Stats.feathers);
		Assert.Equal(1, Skills.SkillProgress(m));
	}
}
