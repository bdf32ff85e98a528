/*
 * Per-run record of gameplay counters, updated by MEvent according to the Events value. Three
 * record distances measure the gap in LevelSystem.instance.metros between successive events of one
 * kind: stumbles, enemy kills and savemes. Each Check property also counts the stretch still
 * running since the last such event, so a run can set a record without another event. The Check
 * setters discard any value.
 */
using UnityEngine;

public class Session {

	public int[] enemiesKilled;
	public int survivedLucis;
	public int totalPowerups;
	public int totalEnemies;
	public int greenFiresSurvived;
	public int totalPortals;
	public int totalGargoyles;
	
	public int totalStumbles;
	float lastStumble;
	public int recordNoStumble;
	public int recordNoStumbleCheck{
		get{
			return Mathf.Max(recordNoStumble, Mathf.FloorToInt(LevelSystem.instance.metros-lastStumble));
		}
		set{}
	}

	public bool gotPinata;
	public int totalBricks;
	
	float lastPacificMetros;
	public int recordPacificMetros;
	public int recordPacificMetrosCheck{
		get{
			return Mathf.Max(recordPacificMetros, Mathf.FloorToInt(LevelSystem.instance.metros-lastPacificMetros));
		}
		set{}
	}

	float lastMetrosSaveme;
	public int recordMetrosSaveme;
	public int recordMetrosSavemeCheck{
		get{
			return Mathf.Max(recordMetrosSaveme, Mathf.FloorToInt(LevelSystem.instance.metros-lastMetrosSaveme));
		}
		set{}
	}

	public Session(){
		// KillEnemy uses _value as an index into this array, so valid kinds are 0..3.
		enemiesKilled = new int[4];
	}

	public enum Events{
		SurvivedLuci,
		PickPinata,
		PickPowerup,
		KillEnemy,
		KillBrick,
		OpenPortal,
		SurvivedGreenFire,
		UsedSaveme,
		Stumbled
	}

	public void MEvent(Events _type, int _value){
		switch(_type){
			case Events.OpenPortal:
				totalPortals++;
			break;

			case Events.Stumbled:
				totalStumbles++;
				// With the last stumble at 100 and a new one at 350.7, the stretch is 250; it
				// replaces the record if larger, and the marker moves to 350.7. The markers start
				// at 0, so the first stretch counts from metros 0.
				int noStumbleMetros = Mathf.FloorToInt(LevelSystem.instance.metros-lastStumble);
				if(noStumbleMetros > recordNoStumble){ recordNoStumble = noStumbleMetros; }
				lastStumble = LevelSystem.instance.metros;
			break;
			case Events.SurvivedLuci:
				survivedLucis++;
			break;
			case Events.PickPinata:
				gotPinata = true;
			break;
			case Events.PickPowerup:
				totalPowerups++;	
			break;
			case Events.SurvivedGreenFire:
				greenFiresSurvived++;
			break;
			case Events.KillEnemy:
				totalEnemies ++;
				enemiesKilled[_value]++;
				// Each kill ends the current kill-free stretch and starts a new one at the present
				// distance.
				int pacificMetros = Mathf.FloorToInt(LevelSystem.instance.metros-lastPacificMetros);
				if(pacificMetros > recordPacificMetros){ recordPacificMetros = pacificMetros; }
				lastPacificMetros = LevelSystem.instance.metros;
			break;
			case Events.KillBrick:
				totalBricks++;
			break;
			case Events.UsedSaveme:
				// Same stretch-and-record logic as stumbles, measured between savemes.
				int metrosSaveme = Mathf.FloorToInt(LevelSystem.instance.metros-lastMetrosSaveme);
				if(metrosSaveme > recordMetrosSaveme){ recordMetrosSaveme = metrosSaveme; }
				lastMetrosSaveme = LevelSystem.instance.metros;
			break;
		}
	}
}
