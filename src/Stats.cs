/*
 * Holds the player's persistent progress. Souls, feathers, pinatas and lifetime totals are cached
 * in static fields: Load fills them from SPlayerPrefs, and the Add* methods update them and write
 * them back. Records, counters and high scores instead read and write their SPlayerPrefs key on
 * every access. Initialize builds the unlocked-character table from the "bought" keys, which
 * BuyCharacter updates. Until Load runs, the cached counts read 0, and until Initialize runs, the
 * character table is null.
 */
using UnityEngine;

public static class Stats
{
	public static bool doubleStars = false;
	public static int souls{ 
		get{
			return m_souls;
		}
		set{
			
		}
	}
	
	public static int feathers{ 
		get{
			return m_feathers;
		}
		set{
			
		}
	}
	
	public static int pinatas{ 
		get{
			return m_pinatas;
		}
		set{
			
		}
	}
	
	public static int totalmetros{ 
		get{
			return m_totalmetros;
		}
		set{
		}
	}
	
	public static int totalsouls{ 
		get{
			return m_totalsouls;
		}
		set{
		}
	}
	public static int totalfeathers{ 
		get{
			return m_totalfeathers;
		}
		set{
			
		}
	}
	public static int totalfevers{
		get{
			return SPlayerPrefs.GetInt("portals", 0);
		}set{
			SPlayerPrefs.SetInt("portals", value);
		}
	}
	public static int totalEnemies{
		get{
			return SPlayerPrefs.GetInt("totalenemies", 0);
		}set{
			SPlayerPrefs.SetInt("totalenemies", value);
		}
	}
	public static int totalSavemes{
		get{
			return SPlayerPrefs.GetInt("totalsavemes", 0);
		}set{
			SPlayerPrefs.SetInt("totalsavemes", value);
		}
	}
	
	public static int recordSouls{
		get{
			return SPlayerPrefs.GetInt("recordSouls", 0);
		}set{
			SPlayerPrefs.SetInt("recordSouls", value);
		}
	}
	
	public static int recordFevers{
		get{
			return SPlayerPrefs.GetInt("recordFevers", 0);
		}set{
			SPlayerPrefs.SetInt("recordFevers", value);
		}
	}
	
	public static int games{
		get{
			return SPlayerPrefs.GetInt("games", 0);
		}set{
			SPlayerPrefs.SetInt("games", value);
		}
	}
	
	
	public static int sessions{
		get{
			return SPlayerPrefs.GetInt("sessions", 0);
		}set{
			SPlayerPrefs.SetInt("sessions", value);
		}
	}
	
	
	public static float recordMetros{
		get{
			return SPlayerPrefs.GetFloat("recordM", 0f);
		}set{
			SPlayerPrefs.SetFloat("recordM", value);
		}
	}
	
	public static float averageMetros{
		get{
			return SPlayerPrefs.GetFloat("averageM", 0f);
		}set{
			SPlayerPrefs.SetFloat("averageM", value);
		}
	}
	
	public static float lastRound{
		get{
			return SPlayerPrefs.GetFloat("lastRoundM", 0f);
		}set{
			SPlayerPrefs.SetFloat("lastRoundM", value);
		}
	}
	
	public static int highscore{
		get{
			return SPlayerPrefs.GetInt("recordPoints", 0);
		}set{
			SPlayerPrefs.SetInt("recordPoints", value);
		}
	}
	
	public static int highscoreRK{
		get{
			return SPlayerPrefs.GetInt("recordPointsRK", 0);
		}set{
			SPlayerPrefs.SetInt("recordPointsRK", value);
		}
	}
	
	public static int highscoreNSM{
		get{
			return SPlayerPrefs.GetInt("recordPointsNSM", 0);
		}set{
			SPlayerPrefs.SetInt("recordPointsNSM", value);
		}
	}
	
	public static bool doneTwitter{
		get{
			return m_doneTwitter;
		}set{
			SPlayerPrefs.SetInt("doneTwitter",value? 1 : 0);
			m_doneTwitter = value;
		}
	}
	public static bool doneFacebook{
		get{
			return m_doneFacebook;
		}set{
			SPlayerPrefs.SetInt("doneFacebook",value? 1 : 0);
			m_doneFacebook = value;
		}
	}
	
	/// <summary>
	/// Only positive amounts are doubled and added to totalsouls. With doubleStars on,
	/// AddSouls(500) adds 1000 to both, while AddSouls(-10000) subtracts exactly 10000.
	/// </summary>
	public static void AddSouls(int _souls){
		if(doubleStars && _souls>0){
			_souls *= 2;
		}
		m_souls += _souls;
		SPlayerPrefs.SetInt("souls", souls);
		if(_souls > 0){
			m_totalsouls += _souls;
			SPlayerPrefs.SetInt("totalsouls", m_totalsouls);
		}
	}
	
	public static void AddFeathers(int _feather){
		m_feathers += _feather;
		SPlayerPrefs.SetInt("feathers", feathers);
		if(_feather>0){
			m_totalfeathers += _feather;
			SPlayerPrefs.SetInt("totalfeathers", m_totalfeathers);
		}
	}
	
	/// <summary>
	/// The setter changes only the cached value; Load reads the value from the "fpsWarned" key.
	/// </summary>
	public static bool fpsWarned{
		get{
			return m_fpsWarned;
		}set{
			m_fpsWarned = value;
		}
	}
	
	public static void AddPinata(int _pinata){
		m_pinatas += _pinata;
		SPlayerPrefs.SetInt("pinatas", pinatas);
	}
	
	private static int m_souls;
	private static int m_feathers;
	private static int m_pinatas;
	private static int m_totalmetros;
	private static int m_totalsouls;
	private static int m_totalfeathers;
	
	private static bool m_doneTwitter;
	private static bool m_doneFacebook;
	
	private static bool m_fpsWarned = false;
	
	public static void Load(){
		m_souls = SPlayerPrefs.GetInt("souls", 0);
		m_feathers = SPlayerPrefs.GetInt("feathers", 0);
		m_pinatas = SPlayerPrefs.GetInt("pinatas", 0);
		m_totalmetros = SPlayerPrefs.GetInt("totalmetros", 0);
		m_totalsouls = SPlayerPrefs.GetInt("totalsouls", 0);
		m_totalfeathers = SPlayerPrefs.GetInt("totalfeathers", 0);
		m_doneTwitter = SPlayerPrefs.GetInt("doneTwitter", 0) == 0? false : true;
		m_doneFacebook = SPlayerPrefs.GetInt("doneFacebook", 0) == 0? false : true;
		m_fpsWarned = SPlayerPrefs.GetInt("fpsWarned", 0) == 0? false : true;
	}

	public const int maxCharacters = 7;

	private static bool[] unlockedCharacters;

	public static bool noAds = false;

	/// <summary>
	/// Character 0 is marked bought on every call, so it is always unlocked, and initDay is written
	/// only when the key is absent. For indices 0 to 6, a stored value of 1 or more counts as
	/// unlocked.
	/// </summary>
	public static void Initialize(){
		unlockedCharacters = new bool[maxCharacters];
		SPlayerPrefs.SetInt("bought" + 0.ToString(),1);
		if(!SPlayerPrefs.HasKey("initDay")){
			SPlayerPrefs.SetInt("initDay", DailyRewardStats.GetToday());
		}
		Home.character = (Home.Character) SPlayerPrefs.GetInt("selectedChar",0);
		Home.realcharacter = Home.character;
		for(int i = 0; i < maxCharacters; i++){
			unlockedCharacters[i] = SPlayerPrefs.GetInt("bought" + i.ToString(),0) >= 1;
		}
	}
	public static bool CharacterUnlocked(int _index){
		return unlockedCharacters[_index];
	}
	/// <summary>
	/// This one-time reward is guarded by the persisted flag and grants 500 souls (1000 under
	/// doubleStars); the store list is then refreshed if one exists.
	/// </summary>
	public static void GiveFacebook(){
		if(!doneFacebook){
			doneFacebook = true;
			AddSouls(500);
			if(StoreList.instance)
				StoreList.instance.Refresh ();
		}
	}
	public static void GiveTwitter(){
		if(!doneTwitter){
			doneTwitter = true;
			AddSouls(500);
			if(StoreList.instance)
				StoreList.instance.Refresh ();
		}
	}

	/// <summary>
	/// Index 0 is free and every other character costs 10000; an index outside 0 to 6 throws.
	/// </summary>
	public static int CharacterPrice(int _index){
		int[] prices = new int[]{
			0,
			10000 ,
			10000 ,
			10000 ,
			10000 ,
			10000 ,
			10000
		};
		return prices[_index];

	}

	public static int UnlockedCharacterCount(){
		int count = 0;
		foreach(bool b in unlockedCharacters){
			if(b) count++;
		}
		return count;
	}

	/// <summary>
	/// Succeeds when souls cover the price. The negative amount passed to AddSouls is never
	/// doubled, and the purchase is saved before the table is updated.
	/// </summary>
	public static bool BuyCharacter(int _index){
		
		if(CharacterPrice(_index) <= souls){
			Stats.AddSouls(CharacterPrice(_index)*-1);
			SPlayerPrefs.SetInt("bought"+_index.ToString(),1);
			unlockedCharacters[_index] = true;
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// The run's total goes through AddSouls, kills add to totalEnemies, and metres are floored
	/// before being added, so 123.9 adds 123.
	/// </summary>
	public static void EndGame(){
		
		AddSouls(Control.instance.total);
		totalEnemies += Control.instance.enemiesKilled;
		m_totalmetros += Mathf.FloorToInt(LevelSystem.instance.metros);
		SPlayerPrefs.SetInt("totalmetros", m_totalmetros);
	}

	public static void CharacterSelected(){
		SPlayerPrefs.SetInt("selectedChar", (int)Home.character);
	}
}
