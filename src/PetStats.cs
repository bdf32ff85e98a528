/*
 * Keeps per-pet unlock and collection state in SPlayerPrefs and in a static cache; Initialize has
 * to fill the cache before the other calls. A petState entry of 0 means locked, and any other
 * value is the timestamp in seconds of the last collection. A pet's reward becomes collectable
 * once its reward time in hours has passed since that timestamp. Collect pays the reward and
 * restamps the time, and CheckNotification schedules an Android local notification for the next
 * pet that will be ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PetStats
{
	public static int pet
	{
		get
		{
			return PetStats.m_pet;
		}
		set
		{
			// Only -1 (no pet) or an owned pet is accepted; other values are ignored and not
			// saved.
			if (PetStats.PetAvailable(value))
			{
				PetStats.m_pet = value;
				SPlayerPrefs.SetInt("pet", value);
			}
		}
	}

	private static int GetPetCount()
	{
		int count = 0;
		int[] states = PetStats.petState;
		for (int i = 0; i < states.Length; i++)
		{
			if (states[i] > 0)
			{
				count++;
			}
		}
		return count;
	}

	public static int[] GetAvailablePets()
	{
		// Sized by entries above 0 and filled from entries not equal to 0, listing owned indices
		// in ascending order.
		int[] pets = new int[PetStats.GetPetCount()];
		int count = 0;
		for (int i = 0; i < PetStats.petNum; i++)
		{
			if (PetStats.petState[i] != 0)
			{
				pets[count] = i;
				count++;
			}
		}
		return pets;
	}

	public static int[] GetPinataPets()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < 8; i++)
		{
			if (i != 6)
			{
				list.Add(i);
			}
		}
		return list.ToArray();
	}

	public static int[] GetBlockedPets()
	{
		int[] pets = new int[PetStats.petNum - PetStats.GetPetCount()];
		int count = 0;
		for (int i = 0; i < PetStats.petNum; i++)
		{
			if (PetStats.petState[i] == 0)
			{
				pets[count] = i;
				count++;
			}
		}
		return pets;
	}

	public static void OpenEgg(int _index)
	{
		int petsBefore = PetStats.GetAvailablePets().Length;
		// Storing 1 instead of a timestamp makes now minus 1 exceed any reward time, so the first
		// reward can be collected at once.
		PetStats.petState[_index] = 1;
		SPlayerPrefs.SetInt("pet" + _index.ToString(), 1);
		PetStats.CheckNotification();
		// The first pet obtained becomes the selected one.
		if (petsBefore == 0)
		{
			PetStats.pet = _index;
		}
	}

	public static int GetPetTime(int _index)
	{
		return PetStats.petState[_index];
	}

	public static void Collect(int _index)
	{
		int now = PetStats.NowSeconds();
		// Eligibility is checked again here, so calling Collect too early only refreshes the
		// notification.
		if (PetStats.PetAvailable(_index) && now - PetStats.GetPetTime(_index) >= PetStats.GetRewardTime(_index))
		{
			int collectTime = PetStats.NowSeconds();
			SPlayerPrefs.SetInt("pet" + _index.ToString(), collectTime);
			PetStats.petState[_index] = collectTime;
			PetStats.GiveReward(_index);
		}
		PetStats.CheckNotification();
	}

	public static int GetCollectableCount()
	{
		int count = 0;
		for (int i = 0; i < PetStats.petNum; i++)
		{
			if (PetStats.CollectAvailable(i))
			{
				count++;
			}
		}
		return count;
	}

	private static void GiveReward(int _index)
	{
		PetStats.Reward reward = PetStats.GetReward(_index);
		if (reward.feathers > 0)
		{
			Stats.AddFeathers(reward.feathers);
			Audio.instance.Play(Audio.Clips.Rune, 1f, 0f);
		}
		if (reward.souls > 0)
		{
			Stats.AddSouls(reward.souls);
			Audio.instance.Play(Audio.Clips.Soul1, 1f, 0f);
		}
		if (reward.piñatas > 0)
		{
			Stats.AddPinata(reward.piñatas);
			Audio.instance.Play(Audio.Clips.Rune, 1f, 0f);
		}
	}

	public static PetStats.Reward GetReward(int _pet)
	{
		switch (_pet)
		{
		case 0:
			return new PetStats.Reward
			{
				souls = 250,
				time = 8f
			};
		case 1:
			return new PetStats.Reward
			{
				souls = 300,
				time = 8f
			};
		case 2:
			return new PetStats.Reward
			{
				souls = 350,
				time = 8f
			};
		case 3:
			return new PetStats.Reward
			{
				souls = 500,
				time = 12f
			};
		case 4:
			return new PetStats.Reward
			{
				feathers = 1,
				time = 12f
			};
		case 5:
			return new PetStats.Reward
			{
				souls = 2500,
				time = 24f
			};
		case 6:
			return new PetStats.Reward
			{
				feathers = 3,
				time = 24f
			};
		case 7:
			return new PetStats.Reward
			{
				feathers = 3,
				time = 24f
			};
		default:
			// Any index outside 0..7 gets an empty reward with time 0.
			return default(PetStats.Reward);
		}
	}

	public static int GetRewardTime(int _index)
	{
		// Converts hours to seconds: 8 hours gives 28800, and 24 gives 86400.
		return Mathf.FloorToInt(PetStats.GetReward(_index).time * 60f * 60f);
	}

	public static bool PetAvailable(int _index)
	{
		// -1 counts as available so that the setter can clear the selection.
		return _index == -1 || PetStats.petState[_index] > 0;
	}

	public static int NowSeconds()
	{
		return PetStats.GetSeconds(System.DateTime.Now);
	}

	private static int GetSeconds(System.DateTime date)
	{
		System.DateTime d = new System.DateTime(0x7B2, 1, 1, 0, 0, 0, 0);
		// Seconds from a fixed reference to the current UTC time, truncated to int.
		return (int)(date.ToUniversalTime() - d).TotalSeconds;
	}

	public static string GetName(int _index)
	{
		int textId = 0;
		switch (_index)
		{
		case 0:
			textId = 43;
			break;
		case 1:
			textId = 44;
			break;
		case 2:
			textId = 45;
			break;
		case 3:
			textId = 46;
			break;
		case 4:
			textId = 47;
			break;
		case 5:
			textId = 48;
			break;
		case 6:
			textId = 49;
			break;
		case 7:
			textId = 278;
			break;
		}
		return Localization.GetText(textId, false);
	}

	public static bool CollectAvailable(int _index)
	{
		bool available = false;
		if (PetStats.PetAvailable(_index))
		{
			int petTime = PetStats.GetPetTime(_index);
			int now = PetStats.NowSeconds();
			if (now - petTime >= PetStats.GetRewardTime(_index))
			{
				available = true;
			}
		}
		return available;
	}

	public static void SaveColors()
	{
		for (int i = 0; i < PetStats.petNum; i++)
		{
			SPlayerPrefs.SetInt("petC" + i.ToString(), PetStats.petColor[i]);
		}
	}

	public static void Initialize()
	{
		PetStats.petState = new int[PetStats.petNum];
		PetStats.petColor = new int[PetStats.petNum];
		for (int i = 0; i < PetStats.petNum; i++)
		{
			PetStats.petState[i] = SPlayerPrefs.GetInt("pet" + i.ToString(), 0);
			PetStats.petColor[i] = SPlayerPrefs.GetInt("petC" + i.ToString(), 0);
		}
		PetStats.m_pet = SPlayerPrefs.GetInt("pet", -1);
		PetStats.currentNotifId = SPlayerPrefs.GetInt("currentPetNotif", -1);
		PetStats.currentNotifTime = SPlayerPrefs.GetInt("currentPetNotifT", -1);
		// A saved selection whose pet is not owned is dropped.
		if (!PetStats.PetAvailable(PetStats.m_pet))
		{
			PetStats.m_pet = -1;
		}
		PetStats.CheckNotification();
	}

	public static int GetNext()
	{
		int nextPet = -1;
		int shortestWait = int.MaxValue;
		int now = PetStats.NowSeconds();
		foreach (int petIndex in PetStats.GetAvailablePets())
		{
			// Only pets still waiting compete; the one with the smallest remaining wait is
			// returned, or -1 if every owned pet is ready or none is owned.
			if (now - PetStats.GetPetTime(petIndex) < PetStats.GetRewardTime(petIndex))
			{
				int wait = PetStats.GetRewardTime(petIndex) - (PetStats.NowSeconds() - PetStats.GetPetTime(petIndex));
				if (wait > 0 && shortestWait > wait)
				{
					nextPet = petIndex;
					shortestWait = wait;
				}
			}
		}
		return nextPet;
	}

	public static void CheckNotification()
	{
		int next = PetStats.GetNext();
		// A new notification is scheduled only after the last scheduled fire time has passed, so a
		// pending one is not replaced here.
		if (next >= 0 && PetStats.currentNotifTime < PetStats.NowSeconds())
		{
			PetStats.MakeNotification(next);
		}
	}

	public static int GetPetNumberMission()
	{
		int count = PetStats.GetAvailablePets().Length;
		// Pet 6 is left out of this count when it is owned.
		if (PetStats.PetAvailable(6))
		{
			count--;
		}
		return count;
	}

	private static int MakeNotification(int _index)
	{
		int rewardTime = PetStats.GetRewardTime(_index);
		int secondsLeft = rewardTime - (PetStats.NowSeconds() - PetStats.GetPetTime(_index));
		// The pet index doubles as the notification id, and the delay is the remaining wait in
		// seconds.
		AndroidNotificationBuilder notif = new AndroidNotificationBuilder(_index, Localization.GetText(268, false), Localization.GetText(269, false), secondsLeft);
		notif.SetIconName("heart");
		notif.SetLargeIcon("heart");
		notif.SetSilentNotification();
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notif);
		PetStats.currentNotifId = _index;
		// Stores the absolute fire time that CheckNotification compares against.
		PetStats.currentNotifTime = secondsLeft + PetStats.NowSeconds();
		SPlayerPrefs.SetInt("currentPetNotif", _index);
		SPlayerPrefs.SetInt("currentPetNotifT", PetStats.currentNotifTime);
		return _index;
	}

	public const int maxColors = 10;

	public const int petNum = 8;

	private static int m_pet = -1;

	private static int[] petState;

	public static int[] petColor;

	private const int nameOffset = 43;

	private static int currentNotifId;

	private static int currentNotifTime;

	public enum PetEnum
	{
		None = -1,
		Bedtime,
		SquidPig,
		Goat,
		Robot,
		Dragon,
		Whale,
		Icecream,
		Bear
	}

	/// <summary>
	/// Reward paid per collection; time is the wait in hours before the next collection.
	/// </summary>
	public struct Reward
	{
		public int souls;

		public int feathers;

		public int piñatas;

		public float time;
	}
}
