// The analytics service is not in this build: each event is written to the log.
using UnityEngine;

public static class Analytics
{
	public static void GoPlay()
	{
		Debug.Log("Analytics GoPlay");
	}

	public static void EndGame()
	{
		Debug.Log("Analytics EndGame points=" + Control.instance.points + " metros=" + LevelSystem.instance.metros);
	}

	public static void BuyUpgrade(Skills.Skill _skill, int _level)
	{
		Debug.Log("Analytics BuyUpgrade skill=" + _skill + " level=" + _level);
	}

	public static void SaveMe()
	{
		Debug.Log("Analytics SaveMe restarts=" + Control.instance.restarts);
	}

	public static void SaveMeFree(string _network)
	{
		Debug.Log("Analytics SaveMeFree network=" + _network);
	}
}
