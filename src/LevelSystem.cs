/*
 * Measures the distance covered in a run and drives what depends on it. FixedUpdate adds distance
 * outside limbo and tutorials, starts and ends green fire, spawns marker bars through DoBar and
 * counts down fever time. Portal leaves limbo and, once EndLevel has set onBonus, arms the fever
 * timer. UpdateData saves the run to Stats and then reloads the cached records that the bar checks
 * read.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSystem : MonoBehaviour {

	//Instance
	public static LevelSystem instance;

	//Values
	public float metros = 0;
	public float bonusTime = 0;
	public bool onBonus = false;
	public GameObject bar, luciPrefab;
	float average,last;

	static float bonusTimeMax{get{ return Skills.GetFeverTime(); } set{}}

	/// <summary>
	/// True while a Luci instance exists; assignments to this property and to bonusTimeMax are
	/// ignored.
	/// </summary>
	public bool luci{
		get{ return Luci.instance != null;}
		set{}
	}

	/// <summary>
	/// Puts every per-run counter and flag back to its start value and re-enters limbo, so distance
	/// stops until the next Portal. It then reloads the records from Stats.
	/// </summary>
	public void Restart(){
		greenFire = false;
		greenFireEnemies = 0;
		
		limbo = true;
		bonusTime = 0;
		greenFireCount = 0;
		luciCount = 0;
		lastCartilito = 0;
		metros = 0;
		onBonus = false;
		averageSpawned = false;
		recordSpawned = false;
		lastSpawned = false;
		bossed = false;
		LoadData();
		Background.instance.SetBackground(-1);
	}
	public bool m_greenfire = false;
	
	private bool notifGFire = false;
	
	/// <summary>
	/// Reads true only while the flag is set and Control's peaceGreenFireTime is 2 or less. Right
	/// after activation that time is at least 6, so the property still reads false. Setting it true
	/// for the first time ever shows a one-off message, which PlayerPrefs remembers.
	/// </summary>
	public bool greenFire{
		get{ return m_greenfire && Control.instance.peaceGreenFireTime <= 2f;}
		set{ m_greenfire = value; if(value && !notifGFire) NotifGFire();}
	}
	public int greenFireCount;
	public int luciCount;

	//Levels
	int games = 1;
	float record = 50f;
	readonly float[] cartilitos = {250, 500, 1000, 1500, 2000, 2500, 3000};
	
	bool averageSpawned;
	bool recordSpawned;
	bool lastSpawned;
	
	public Color[] barColors;
	public Color[] barTextColors;
	public int greenFireEnemies;
	
	bool bossed;

	void Awake () 
	{
		instance = this;
		LoadData();
		notifGFire = PlayerPrefs.GetInt("notifGFire", 0) > 0;
	}
	
	void NotifGFire()
	{
		notifGFire = true;
		PlayerPrefs.SetInt("notifGFire", 1);
		StoreGeneral.instance.hud.ShowMessage(Localization.GetCapitalized(136, 200), 3f);
	}
	void LoadData()
	{
		games = Stats.games;
		record = Stats.recordMetros;
		average = Stats.averageMetros;
		last = Stats.lastRound;
	}

	public void UpdateData()
	{
		if(metros > record) Stats.recordMetros = metros;
		// Keeps a running mean over games + 1 runs: an average of 200 over 4 games and a 700 m run
		// give 200 + 500 / 5 = 300.
		Stats.lastRound = metros; float ave = average + (metros - average)/(games + 1); Stats.averageMetros = ave; Stats.games = games + 1;
		int highscore = Stats.highscore; if(Control.instance.points > highscore){ Stats.highscore = Control.instance.points; Results.record = true; }
		int nsm = Stats.highscoreNSM; if(Control.instance.noSavemePoints > nsm){ Stats.highscoreNSM = Control.instance.noSavemePoints; }
		int souls = Stats.recordSouls; if(Control.instance.total > souls){ Stats.recordSouls = Control.instance.total; }
		int rankingRecord = Stats.highscoreRK; if(Control.instance.points > rankingRecord){ Stats.highscoreRK = Control.instance.points; }
		int fevers = Stats.recordFevers; if (Control.instance.fevers > fevers) { Stats.recordFevers = Control.instance.fevers; }
		LoadData();
	}

	public bool limbo = true;
	
	public void VanishEnemy() 
	{ 
		greenFireEnemies++; 
	}
	
	void DoBar(int mode = 0, float _value = 0f)
	{
		Color color = Color.white;
		string text = "";
		float height = 0f;
		switch(mode)
		{
			case 0: text = "RECORD"; height = record; recordSpawned = true; break;
			case 1: text = "AVERAGE"; height = average; averageSpawned = true; break;
			case 2: text = "LAST ROUND"; lastSpawned = true; height = last; break;
			case 3: text = Mathf.RoundToInt(_value).ToString(); height = _value; break;
			default: break;
		}
		// The bar sits (height - metros) * 6 / 20 units above Control.originalY, which is 0.3
		// units per metre still to go; a record of 300 seen at 100 m lands 60 units up. The mode
		// also indexes barColors and barTextColors, so both arrays need an entry for each mode
		// used.
		GameObject barObject = PoolMaster.SpawnReference("Entities", bar.name, new Vector3(Control.limit, Control.originalY + (height - metros)*6f/metroProportion, 0), Quaternion.identity);
		barObject.transform.Find("Canvas/bar").GetComponent<Image>().color = barColors[mode];
		barObject.transform.Find("Canvas/text").GetComponent<Text>().color = barTextColors[mode];
		barObject.transform.Find("Canvas/text").GetComponent<Text>().text = text;
	}
	
	
	const float barDist = 200f;
	
	public const float metroProportion = 20f;
	private float lastCartilito;

	void FixedUpdate () 
	{ if (!(limbo || Tutorial.running)){
			// Adds metroProportion (20) metres per second, scaled by the speed factors; with a
			// 0.02 s fixed step and every factor at 1, that is 0.4 m per step.
			float metrosToAdd = Time.fixedDeltaTime * metroProportion * Control.speedMult * Control.globalMult * Control.speedProp;
			metros += metrosToAdd;
			Control.instance.DeltaMetros(metrosToAdd);

            //Green fire
            if (!bossed && Control.instance.dash > 0.4f && Control.instance.dash < 0.5f && greenFireEnemies >= 25 && !Control.instance.levelDash)
            {
                // Green fire starts at most once per Portal, because only Portal clears bossed. It
                // needs 25 vanished enemies and a dash value strictly between 0.4 and 0.5 outside
                // a level dash, and it resets the enemy count.
                greenFire = true;
                bossed = true;
                greenFireEnemies = 0;
                greenFireCount++;
                Control.instance.peaceGreenFireTime = Mathf.Max(Control.instance.peaceGreenFireTime, 6f);
            }
            // A fever entered while green fire reads true ends the green fire and reports it as
            // survived for missions.
            if (onBonus && greenFire)
            {
                greenFire = false;
                MissionManagement.MEvent(Session.Events.SurvivedGreenFire, 1);
            }

			CheckCartilito();
			// Each marker spawns once per run, when it comes within barDist (200 m) ahead and has
			// not yet been passed. Average and last-round markers need at least two recorded
			// games, and the last-round one is skipped when it equals the record or is 100 m or
			// less.
			if(games > 0)
			{
				if(!recordSpawned && metros + barDist >= record && metros < record)
				{
					DoBar();
				}
				
				if(games > 1)
				{
					if(!averageSpawned && metros + barDist >= average && metros < average)
					{
						DoBar(1);
					}
					if(record != last && !lastSpawned && metros + barDist >= last && last > 100f && metros < last)
					{
						DoBar(2);
					}
				}
			}
			if(GameObject.Find("metros") != null){
				GameObject.Find("metros").GetComponent<Text>().text = metros.ToString("0.00") + " m";
			}
			//Fever mode
			if(onBonus && bonusTime > 0)
			{
				bonusTime -= Time.fixedDeltaTime;
				if(bonusTime <= 0)
				{
					Audio.instance.Play(Audio.Clips.EnterBonus, 1, 0);
					onBonus = false;
					Flow.instance.EndLevel(false);
				}
			}
			
		}
	}


	public bool onBonusVisually;
	public void EndLevel(bool _onBonus){
		onBonus = _onBonus;
	}
	void CheckCartilito()
	{
		// Milestones show barDist metres early. The first listed milestone above lastCartilito
		// that is in range gets a bar and the method returns, so each step spawns at most one bar;
		// at 60 m, 260 >= 250 spawns the 250 bar.
		float realMetros = metros + barDist;
		foreach(float mtrs in cartilitos)
		{
			if(lastCartilito < mtrs && realMetros >= mtrs)
			{
				DoBar(3, mtrs);
				lastCartilito = mtrs;
				return;
			}
		}
		
		// Once 3000 is passed the list yields nothing, and markers continue every 1000 m: 4000,
		// 5000 and so on.
		if(realMetros >= lastCartilito + 1000f)
		{
			DoBar(3, lastCartilito + 1000f);
			lastCartilito += 1000f;
		}
	}
	
	public void Portal()
	{
		bossed = false;
		Flow.instance.SelPattern();
		
		// Only the first portal of a run leaves limbo, which starts the distance count, and that
		// portal never opens a fever.
		if(limbo)
		{
			limbo = false;
			onBonus = false;
		}
		StoreGeneral.instance.tutorial.Portal();

        if (Tutorial.running)
        {
            Background.instance.SetBackground(-1);
            return;
        }
        if (onBonus){
			bonusTime = bonusTimeMax;
			onBonusVisually = true;
		}else{
			onBonusVisually = false;
		}
		Background.instance.SetBackground(-1);
	}

}
