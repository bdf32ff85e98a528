/*
 * Holds a fixed catalogue of 50 missions and the player's progress through them. Initialize builds
 * the catalogue and must run before anything reads missions. StartGame opens a new Session and
 * snapshots the current missions. MEvent forwards gameplay events to that session, except while
 * Tutorial.running is set. StopGame then calls Process on each unfinished snapshot mission with
 * the session, and resets the two extra counters. Level and level progress are both derived from
 * how many missions are completed, using LevelSteps.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public static class MissionManagement {
	
	public enum Values{
		Metros,
		Souls,
		Feathers,
		Kills,
		Destroys,
		Pinatas,
		Savemes,
		LifetimeSouls,
		LifetimeMetros,
		Powerups,
		PacificFly,
		OpenPortal,
		PowerupSlots,
		StartDash,
		Points,
		GreenFire,
		DailyLogin,
		FinalDash,
		Luci,
		Characters,
		Pets,
		Stumbles,
		NoStumble,
		LifetimeFeathers,
		TwitterFacebook
	}
	public enum Specific{
		None,
		Demon,
		Elemental,
		Succubus,
		Gargoyle,
		NoShield,
		NoSavemes,
		GreedorGluttony,
		EnvyorPride,
		SlothorLust
	}

	public static Session currentSession;
	public static Mission[] missions;
	public static Mission[] sessionMissions;

	static int m_extraRunes = -1;
	/// <summary>
	/// A value of -1 marks "not loaded yet". The setter ignores values of zero or below. It also
	/// ignores any value unless a current mission has type Feathers; otherwise it stores the value
	/// and persists it.
	/// </summary>
	public static int extraRunes{
		get{
			if(m_extraRunes<0){
				m_extraRunes = SPlayerPrefs.GetInt("extraRunes", 0);
			}
			return m_extraRunes;
		}set{
			if(value>0){
				bool exists = false;
				foreach(Mission mis in GetCurrent()){
					if(mis.type == MissionManagement.Values.Feathers){
						exists = true;
					}
				}
				if(exists){
					m_extraRunes = value;
					SPlayerPrefs.SetInt("extraRunes", m_extraRunes);
				}
			}
		}
	}
	static int m_extraPinatas = -1;
	/// <summary>
	/// Same rules as extraRunes, gated on a current Pinatas mission.
	/// </summary>
	public static int extraPinatas{
		get{
			if(m_extraPinatas<0){
				m_extraPinatas = SPlayerPrefs.GetInt("extraPinatas", 0);
			}
			return m_extraPinatas;
		}set{
			if(value>0){
				bool exists = false;
				foreach(Mission mis in GetCurrent()){
					if(mis.type == MissionManagement.Values.Pinatas){
						exists = true;
					}
				}
				if(exists){
					m_extraPinatas = value;
					SPlayerPrefs.SetInt("extraPinatas", m_extraPinatas);
				}
			}
		}
	}

	public static void MEvent(Session.Events _type, int _value){
		if (Tutorial.running) {
			return;
		}

		currentSession.MEvent (_type, _value);
		
	}

	public static void Initialize(){
		missions = CreateBlankMissions ();
	}
	
	public static void StartGame(){
		currentSession = new Session ();
		sessionMissions = GetCurrent ();
	}

	public static void StopGame(){
		// Only the missions snapshotted by StartGame are processed, and those already completed
		// are skipped.
		foreach (Mission mis in sessionMissions) {
			if(!mis.completed)
				mis.Process(currentSession);
		}
		// Zeroes the fields and stored values directly, because the property setters ignore values
		// that are not positive.
		m_extraRunes = 0;
		m_extraPinatas = 0;
		SPlayerPrefs.SetInt("extraRunes", 0);
		SPlayerPrefs.SetInt("extraPinatas", 0);
	}

	public static int GetLevel(){
		return GetLevel(GetComplete().Length);
	}

	public static string GetLevelText(){
		int r = GetLevel ();
		r--;
		// Shows one less than GetLevel, so level 1 reads "0". The -1 "all complete" result shows
		// localized text 71.
		return r < 0 ? Localization.GetText (71) : r.ToString();
	}

	/// <summary>
	/// Subtracts step sizes until the remainder goes negative. With 0 completed, 0-2 &lt; 0 gives
	/// level 1. With 5 completed, 5-2=3 and then 3-4 &lt; 0, giving level 2. When the count reaches
	/// missions.Length (50, the sum of the steps), it returns -1.
	/// </summary>
	public static int GetLevel(int _missions){
		int[] steps = LevelSteps ();
		int nivel = 0;
		int comple = _missions;
		if (comple >= missions.Length) {
			return -1;
		}
		do {
			int current = steps [nivel];
			nivel ++;
			comple -= current;
		} while (comple >= 0 && nivel < steps.Length);
		return nivel;
	}

	static int[] LevelSteps(){
		int[] steps = {2,4,6,8,10,10,10};
		return steps;
	}

	public static float GetLevelProgress(){
		return GetLevelProgress (GetComplete().Length);
	}

	/// <summary>
	/// Sums the steps of earlier levels and takes the fraction of the current step done. For 5
	/// completed: level 2, start 2, (5-2)/4 = 0.75. A count of missions.Length or more gives level
	/// -1 and returns 1.
	/// </summary>
	public static float GetLevelProgress(int _missions){
		int[] steps = LevelSteps ();
		int level = GetLevel (_missions);
		int complete = _missions;
		if(complete<0){
			return 1f;
		}
		int inicio = 0;
		for (int k=0; k<level-1; k++) {
			inicio += steps[k];
		}
		float r = 0f;
		if (level >= 0) {
			r = (float)(complete - inicio) / (float)steps [level-1];
		} else {
			r = 1f;
		}
		return r;
	}

	
	/// <summary>
	/// Returns the first three uncompleted missions in index order. The result is shorter when
	/// fewer remain and empty when all are done.
	/// </summary>
	public static Mission[] GetCurrent(){
		List<Mission> mis = new List<Mission> ();

		for (int t=0; t<missions.Length && mis.Count<3; t++) {
			if(!missions[t].completed){
				mis.Add(missions[t]);
			}
		}
		return mis.ToArray ();
	}

	public static Mission[] GetComplete(){
		List<Mission> mis = new List<Mission> ();
		for (int t=0; t<missions.Length; t++) {
			if(missions[t].completed){
				mis.Add(missions[t]);
			}
		}
		return mis.ToArray ();
	}

	/// <summary>
	/// Each id equals its array index. Because GetCurrent scans in index order, this order is the
	/// order in which missions become current.
	/// </summary>
	static Mission[] CreateBlankMissions(){
		Mission[] mis = new Mission[50];
		mis [0] = new Mission (0, Values.Metros, false, 500,Specific.None); 
		mis [1] = new Mission (1, Values.Kills, true, 25,Specific.None);
		mis [2] = new Mission (2, Values.Destroys, true, 25,Specific.None);
		mis [3] = new Mission (3, Values.Souls, false, 250,Specific.None);
		mis [4] = new Mission (4, Values.Points, false, 2500,Specific.None);
		mis [5] = new Mission (5, Values.OpenPortal, false, 1,Specific.None);
		mis [6] = new Mission (6, Values.Feathers, false, 1,Specific.None);
		mis [7] = new Mission (7, Values.Pinatas, false, 1,Specific.None);
		mis [8] = new Mission (8, Values.Savemes, false, 1,Specific.None);
		mis [9] = new Mission (9, Values.Stumbles, true, 10,Specific.None);

		mis [10] = new Mission (10, Values.Metros, true, 25000,Specific.GreedorGluttony); 
		mis [11] = new Mission (11, Values.Metros, false, 2500,Specific.None); 
		mis [12] = new Mission (12, Values.Souls, false, 1000,Specific.None);
		mis [13] = new Mission (13, Values.Kills, true, 25,Specific.Demon);
		mis [14] = new Mission (14, Values.OpenPortal, true, 25,Specific.None);
		mis [15] = new Mission (15, Values.LifetimeSouls, false, 50000,Specific.None);
		mis [16] = new Mission (16, Values.Powerups, true, 25,Specific.None);
		
		mis [17] = new Mission (17, Values.Metros, true, 25000,Specific.SlothorLust); 
		mis [18] = new Mission (18, Values.Pinatas, true, 10,Specific.None);
		mis [19] = new Mission (19, Values.PacificFly, false, 2500,Specific.None);
		mis [20] = new Mission (20, Values.Kills, true, 25,Specific.Elemental);
		mis [21] = new Mission (21, Values.Souls, false, 1500,Specific.None);
		mis [22] = new Mission (22, Values.Savemes, false, 2,Specific.None);

		mis [23] = new Mission (23, Values.Metros, true, 25000,Specific.EnvyorPride); 
		mis [24] = new Mission (24, Values.PowerupSlots, false, 2,Specific.None);
		mis [25] = new Mission (25, Values.StartDash, false, 1,Specific.None);
		mis [26] = new Mission (26, Values.NoStumble, false, 2500,Specific.None);
		mis [27] = new Mission (27, Values.Metros, false, 5000,Specific.None);
		mis [28] = new Mission (28, Values.Kills, true, 25,Specific.Succubus);
		mis [29] = new Mission (29, Values.Points, false, 25000,Specific.None);

		mis [30] = new Mission (30, Values.LifetimeMetros, false, 250000,Specific.None); 
		mis [31] = new Mission (31, Values.Souls, false, 2500,Specific.None);
		mis [32] = new Mission (32, Values.GreenFire, false, 1,Specific.None);
		mis [33] = new Mission (33, Values.DailyLogin, false, 5,Specific.None);
		mis [34] = new Mission (34, Values.Savemes, true, 7,Specific.None);
		mis [35] = new Mission (35, Values.FinalDash, false, 1,Specific.None);

		mis [36] = new Mission (36, Values.Kills, true, 25,Specific.Gargoyle); 
		mis [37] = new Mission (37, Values.Metros, false, 5000,Specific.NoShield);
		mis [38] = new Mission (38, Values.LifetimeSouls, false, 150000,Specific.None);
		mis [39] = new Mission (39, Values.GreenFire, true, 7,Specific.None);
		mis [40] = new Mission (40, Values.Metros, false, 10000,Specific.None);
		mis [41] = new Mission (41, Values.TwitterFacebook, false, 2,Specific.None);
		mis [42] = new Mission (42, Values.PowerupSlots, false, 3,Specific.None);

		mis [43] = new Mission (43, Values.Characters, false, 7,Specific.None);
		mis [44] = new Mission (44, Values.LifetimeFeathers, false, 150,Specific.None);
		mis [45] = new Mission (45, Values.Pets, false, 7,Specific.None);
		mis [46] = new Mission (46, Values.Metros, false, 10000,Specific.NoSavemes);
		mis [47] = new Mission (47, Values.LifetimeSouls, false, 250000,Specific.None);
		mis [48] = new Mission (48, Values.Points, false, 50000,Specific.None);
		mis [49] = new Mission (49, Values.LifetimeMetros, false, 400000,Specific.None);
		//last mission 49
		return mis;
	}
}
