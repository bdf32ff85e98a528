/*
 * Drives a two-page results screen that scrolls sideways, with the stats page at normalized x = 1
 * and the missions page at x = 0. GetValues fills the screen: it picks a tip, reads and clears the
 * static record flag, fills the stats texts and calls SetupMissions. SetupMissions clones the
 * three hidden mission stubs and schedules the level-bar animation. Each frame, Update eases the
 * scroll toward the page chosen by showMissions unless a drag is in progress, and runs
 * BarAnimKeepup while doLevelAnim is set. Share and UnShare move the same stats elements by equal
 * and opposite offsets, so they must be called in pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class Results : Section
{
	/// <summary>
	/// Total length in seconds of the level-bar animation; barAnimTime counts down from it.
	/// </summary>
	const float barAnimTimeMax = 2f;
	bool showMissions;
	public Sprite[] tips;
	
	/// <summary>
	/// Read once by GetValues to show the record badge and shine, then reset to false.
	/// </summary>
	public static bool record;

	/// <summary>
	/// The inactive mission1..mission3 templates that SetupMissions clones; current holds the
	/// clones so the next setup can destroy them.
	/// </summary>
	GameObject[] stubs;
	List<GameObject> current;
	GameObject goMissions;
	GameObject goStats;

	bool initialized = false;

	int prevLevel;
	int postLevel;
	int preMissions;
	int postMissions;
	float preProg;
	float postProg;
	bool doLevelAnim;
	float barAnimTime;

	/// <summary>
	/// Width of the full level bar, read from the bar's offsetMax.x on the first GetValues; -1
	/// marks it as not read yet.
	/// </summary>
	float barSize = -1;
	/// <summary>
	/// Set back to true by GetValues, so only the first GoStats after each results display calls
	/// Publi.CheckInterstitial.
	/// </summary>
	bool first = true;
	
	Vector2 prepos;
	bool onDrag;
	Mission[] sessionMissions;
	Mission[] newMissions;
	List<MissionLabel> completedMissions;
	/// <summary>
	/// SetupMissions sets this false when the run raised the level, so BarAnimKeepup shows the
	/// reward popup once before finishing.
	/// </summary>
	public bool rewardGiven = true;

	int points;
	bool newValues;

	public static Results instance = null;
	
	public void Start()
	{
		// Initialize is guarded so GetValues can also call it if it runs before Start.
		Results.instance = this;

		if (!this.initialized)
			Initialize();
	}

	private void Initialize()
	{
		if (!initialized)
		{
			initialized = true;
			stubs = new GameObject[3];

			for (int i = 0; i < 3; i++)
			{
				stubs[i] = transform.Find("c/c/missions/mission" + (i+1).ToString()).gameObject;
				stubs[i].SetActive(false);
			}
            current = new List<GameObject>();
        }
	}

	public void GoStats(bool _doSound = true)
	{
		if (first)
		{
			Publi.CheckInterstitial();
			first = false;
		}
		
		if (_doSound)
			Audio.instance.Play(Audio.Clips.Button);
		// Hides new_button and shows the back, share and upgrades buttons; GetValues sets the
		// reverse.
		showMissions = false;
		transform.Find("new_button").gameObject.SetActive(false);
		transform.Find("back_button").gameObject.SetActive(true);
		transform.Find("share_button").gameObject.SetActive(true);
		transform.Find("upgrades_button").gameObject.SetActive(true);
	}

	public void Menu()
	{
		Audio.instance.Play(Audio.Clips.Button);
		this.Hide();
		StoreGeneral.instance.menu.Show();
	}

	public void GoChallenges()
	{
		Audio.instance.Play(Audio.Clips.Button);

		showMissions = true;
	}

	public void GoUpdates()
	{
		Audio.instance.Play(Audio.Clips.Button);

		this.Hide();
		StoreGeneral.instance.home.Show();
	}

	void DoLevelAnimation()
	{
		doLevelAnim = true;
		// Level and progress within the level, before and after this run's completions, which
		// BarAnimKeepup interpolates between.
		prevLevel = MissionManagement.GetLevel(preMissions);
		postLevel = MissionManagement.GetLevel(postMissions);
		preProg = MissionManagement.GetLevelProgress(preMissions);
		postProg = MissionManagement.GetLevelProgress(postMissions);
		barAnimTime = barAnimTimeMax;
	}

	/// <summary>
	/// Called each frame from Update while doLevelAnim is set; moves the bar from preProg in
	/// prevLevel to postProg in postLevel over barAnimTimeMax seconds.
	/// </summary>
	void BarAnimKeepup()
	{
		barAnimTime -= Time.deltaTime;

		// When time runs out, a pending reward is shown on one frame. On the next frame the time
		// is still negative, so the else branch stops the animation and brings in the queued
		// replacement labels at 1.45 s, 1.70 s, 1.95 s and so on.
		if (barAnimTime < 0)
		{
			if (!rewardGiven)
			{
				StoreGeneral.instance.getReward.Show();
				rewardGiven = true;
			}
			else
			{
				doLevelAnim = false;
				float delay = 1.45f;
				foreach (MissionLabel m in completedMissions)
				{
					m.DoEnter(delay);
					delay += .25f;
				}
				completedMissions.Clear();
			}
		}

		float prevPart = 0;
		float postPart = 0;

		// prevPart is the share of the animation spent filling the old level; with no level change
		// it is all of it.
		if (prevLevel == postLevel)
			prevPart = 1;
		else
		{
			// Example: preProg 0.5 and postProg 0.25 across a level-up give total 0.75, prevPart
			// 0.667 and postPart 0.333.
			float total = 1f - preProg + postProg;
			prevPart = (1f - preProg) / total;
		}

		postPart = 1f - prevPart;

		int level = prevLevel;
		float prog = 0;

		// Continuing that example with barAnimTimeMax 2: the first branch runs while barAnimTime
		// >= 0.667. Mathf.Lerp clamps its factor, so the bar holds at 0.5 until 1.333 and reaches
		// 1 at 0.667. The second branch then fills from 0 to 0.25 in the new level as the time
		// falls to 0.
		if (barAnimTime / 2f >= 1f - prevPart)
		{
			prog = Mathf.Lerp(preProg, prevLevel == postLevel ? postProg : 1f, 1 - ((barAnimTime - barAnimTimeMax * postPart) / prevPart));
		}
		else
		{
			prog = Mathf.Lerp(0, postProg, 1 - ((barAnimTime / barAnimTimeMax) / postPart));
			level = postLevel;
		}

		transform.Find("c/c/missions/bar").GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(0, barSize, prog), 0f);
		transform.Find("c/c/missions/text_level").GetComponent<Text>().text = Localization.GetText(70) + " " + (level-1).ToString();
	}

	public void StartDrag()
	{
		onDrag = true;
	}

	public void Share()
	{
		Audio.instance.Play(Audio.Clips.Button);

		// Remembers the scroll position and jumps to the stats page before the layout is changed;
		// UnShare restores the position.
		prepos = transform.Find("c").GetComponent<ScrollRect>().normalizedPosition;
		transform.Find("c").GetComponent<ScrollRect>().normalizedPosition = new Vector2(1, prepos.y);
		transform.Find("c/c/stats/challenges").gameObject.SetActive(false);
		transform.Find("c/c/stats/play_button").gameObject.SetActive(false);
		transform.Find("c/c/stats/score").position -= Vector3.up * .25f;
		transform.Find("c/c/stats/distance").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/souls").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/combo").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/distance_label").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/souls_label").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/combo_label").position -= Vector3.up * .5f;
		transform.Find("c/c/stats/doubler").gameObject.SetActive(false);
		SocialSins.instance.ResultsPic(points);
	}

	public void UnShare()
	{
		transform.Find("c/c/stats/challenges").gameObject.SetActive(true);
		transform.Find("c/c/stats/play_button").gameObject.SetActive(true);
		transform.Find("c/c/stats/score").position += Vector3.up * .25f;
		transform.Find("c/c/stats/distance").position += Vector3.up * .5f;
		transform.Find("c/c/stats/souls").position += Vector3.up * .5f;
		transform.Find("c/c/stats/combo").position += Vector3.up * .5f;
		transform.Find("c/c/stats/distance_label").position += Vector3.up * .5f;
		transform.Find("c/c/stats/souls_label").position += Vector3.up * .5f;
		transform.Find("c/c/stats/combo_label").position += Vector3.up * .5f;
		// Doubler visibility is restored from Stats.doubleStars, as in GetValues.
		transform.Find("c/c/stats/doubler").gameObject.SetActive(Stats.doubleStars);
		transform.Find("c").GetComponent<ScrollRect>().normalizedPosition = prepos;
	}

	public void StopDrag()
	{
		onDrag = false;

		// Releasing a drag snaps to a page. Moving more than 5 percent away from the stats page
		// switches to missions, and the same away from the missions page switches to stats. The
		// early return stops the second check from undoing the first in the same call.
		if (!showMissions)
		{
			if (transform.Find("c").GetComponent<ScrollRect>().normalizedPosition.x < .95f)
			{
				showMissions = true;
				return;
			}
		}

		if (showMissions)
		{
			if (transform.Find("c").GetComponent<ScrollRect>().normalizedPosition.x > .05f)
			{
				GoStats(false);
            }
		}
	}

	void Update()
	{
		if (!onDrag)
		{
			Vector2 pos = transform.Find("c").GetComponent<ScrollRect>().normalizedPosition;
			// Eases toward the target page, closing about 5 * deltaTime of the remaining gap each
			// frame; it pauses while dragging so it does not fight the touch.
			pos.x = Mathf.Lerp(pos.x, showMissions ? 0 : 1, Time.deltaTime * 5);
			transform.Find("c").GetComponent<ScrollRect>().normalizedPosition = pos;
		}

		if (doLevelAnim)
		{
			BarAnimKeepup();
		}

		if (transform.Find("c/c/stats/shine").GetComponent<Image>().enabled)
		{
			// The record shine spins at 15 degrees per second while its Image is enabled.
			transform.Find("c/c/stats/shine").transform.Rotate(new Vector3(0, 0, Time.deltaTime * 15));
		}
	}



	/// <summary>
	/// Rebuilds the mission labels. Returns whether anything changed this run (a session mission's
	/// progress moved, or a replacement was placed); GetValues uses this to open on the missions
	/// page.
	/// </summary>
	private bool SetupMissions()
	{
		int completedCount = 0;
		bool anyMission = false;

		for (int i = current.Count - 1; i >= 0; i--)
		{
			Destroy(current[i]);
		}

		sessionMissions = MissionManagement.sessionMissions;

		// One clone per session mission at the matching stub's position; this relies on there
		// being no more session missions than the three stubs.
		for (int i = 0; i < MissionManagement.sessionMissions.Length; i++)
		{
			GameObject m = Instantiate(stubs[i]);
			m.transform.SetParent(transform.Find("c/c/missions").transform);
			m.transform.localScale = stubs[i].transform.localScale;
			m.transform.localPosition = stubs[i].transform.localPosition;
			m.GetComponent<RectTransform>().offsetMax = stubs[i].GetComponent<RectTransform>().offsetMax;
			m.GetComponent<RectTransform>().offsetMin = stubs[i].GetComponent<RectTransform>().offsetMin;
			m.name = "gMission" + i.ToString();

			m.SetActive(true);

			current.Add(m);

			m.GetComponent<MissionLabel>().Poblate(MissionManagement.sessionMissions[i]);

			// Only missions whose progress changed count here; completed ones among them raise
			// completedCount.
			if (MissionManagement.sessionMissions[i].GetLastProgress() != MissionManagement.sessionMissions[i].GetProgress())
			{
				anyMission = true;
				
				if (MissionManagement.sessionMissions[i].completed)
				{
					completedCount++;
				}
			}

			// Delay depends on the completed count so far: 1.75 s before any, 2 s at the first,
			// 2.25 s at the second.
			m.GetComponent<MissionLabel>().DoAnimation(0.25f * (completedCount-1) + 2);
		}

		// Missions completed before this run: 10 complete overall with 2 from this session gives
		// 8; the clamp keeps it from going negative.
		preMissions = Mathf.Clamp(MissionManagement.GetComplete().Length - completedCount, 0, int.MaxValue);
		postMissions = MissionManagement.GetComplete().Length;
		prevLevel = MissionManagement.GetLevel(preMissions);
		postLevel = MissionManagement.GetLevel(postMissions);

		if (completedCount > 0)
		{
			// The bar animation starts about 5 s later, after the label animations.
			Invoke("DoLevelAnimation", 5.0499997f);
			if (postLevel != prevLevel)
			{
				rewardGiven = false;
			}
		}

		newMissions = MissionManagement.GetCurrent();
		int candidate = 0;

		// Fills each slot whose session mission was completed with the next current mission not
		// already in the session. candidate only moves forward, so no new mission is placed twice.
		for (int i = 0; i < newMissions.Length; i++)
		{
			while (i < newMissions.Length && !MissionManagement.sessionMissions[i].completed)
			{
				i++;
			}

			int newIndex = -1;
			bool found = false;

			while (!found && candidate < newMissions.Length)
			{
				bool inSession = false;

				for (int k = 0; k < MissionManagement.sessionMissions.Length; k++)
				{
					inSession = inSession || MissionManagement.sessionMissions[k] == newMissions[candidate];
				}
				
				if (!inSession)
				{
					found = true;
					newIndex = candidate;
				}

				candidate++;
			}

			if (found)
			{
				GameObject m = Instantiate(stubs[i]);
				m.transform.SetParent(transform.Find("c/c/missions").transform);
				m.transform.localScale = stubs[i].transform.localScale;
				Vector3 lp = stubs[i].transform.localPosition;
				// New labels start at x -621 and stay queued in completedMissions until
				// BarAnimKeepup calls DoEnter.
				lp.x = -621;
				m.GetComponent<RectTransform>().offsetMax = stubs[i].GetComponent<RectTransform>().offsetMax;
				m.GetComponent<RectTransform>().offsetMin = stubs[i].GetComponent<RectTransform>().offsetMin;
				m.transform.localPosition = lp;
				m.name = "gMissionNew" + i.ToString();

				m.SetActive(true);

				current.Add(m);

				m.GetComponent<MissionLabel>().Poblate(newMissions[newIndex]);

				if (completedMissions == null)
					completedMissions = new List<MissionLabel>();

				completedMissions.Add(m.GetComponent<MissionLabel>());
				anyMission = true;
			}
		}

		MissionManagement.StartGame();
		goStats = transform.Find("c/c/missions/stats").gameObject;
		goMissions = transform.Find("c/c/stats/challenges").gameObject;
		// The bar and label start at the pre-run state so the later animation grows from there; a
		// negative prevLevel shows text 71 in place of a number.
		transform.Find("c/c/missions/bar").GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(0, barSize, MissionManagement.GetLevelProgress(preMissions)), 0f);
		transform.Find("c/c/missions/text_level").GetComponent<Text>().text = Localization.GetText(70) + " " + (prevLevel < 0 ? Localization.GetText(71) : (prevLevel - 1).ToString());

		return anyMission;
    }

	void SetTip()
	{
		List<int> options = new List<int>();

		// Tip index selects both the sprite in tips and text key 270 + index, so tip 3 uses key
		// 273.
		for (int i = 0; i < 8; i++)
		{
			if (i == 4) // champion
			{
				if (Purchases.GetSupporter() > 0)
				{
					options.Add(i);
				}
			}
			else
			{
				options.Add(i);
			}
		}

		int index = options[Random.Range(0, options.Count)];
		
		transform.Find("tipImage").GetComponent<Image>().sprite = tips[index];
		transform.Find("tip").GetComponent<Text>().text = Localization.GetText(270 + index);
	}

	public void GetValues()
	{
		if (!initialized)
			Initialize();

		SetTip();

		// Re-arms the one-time interstitial check for the next GoStats.
		first = true;
		transform.Find("new_button").gameObject.SetActive(true);
		transform.Find("back_button").gameObject.SetActive(false);
		transform.Find("share_button").gameObject.SetActive(false);
		transform.Find("upgrades_button").gameObject.SetActive(false);
		newValues = true;

		transform.Find("c/c/stats/new_record").GetComponent<Image>().enabled = Results.record;
		transform.Find("c/c/stats/shine").GetComponent<Image>().enabled = Results.record;
		transform.Find("c/c/stats/score_title").GetComponent<Text>().text = Localization.GetText(Results.record ? 90 : 78);
		Results.record = false;

		// barSize must be known before SetupMissions sets the bar.
		if (barSize < 0)
		{
			barSize = transform.Find("c/c/missions/bar").GetComponent<RectTransform>().offsetMax.x;
		}

		// Must come before goMissions is used, since SetupMissions assigns it.
		bool missions = SetupMissions();

		goMissions.SetActive(MissionManagement.sessionMissions.Length > 0);
		// With no session missions, the missions button is hidden and scrolling is disabled, so
		// the screen stays on stats.
		transform.Find("c").GetComponent<ScrollRect>().enabled = MissionManagement.sessionMissions.Length > 0;

		Vector2 pos = transform.Find("c").GetComponent<ScrollRect>().normalizedPosition;

		pos.x = missions ? 0 : 1;

		transform.Find("c").GetComponent<ScrollRect>().normalizedPosition = pos;

		// Applies the stats button set without a click sound.
		if (!missions)
			GoStats(false);

		showMissions = missions;

		transform.Find("c/c/stats/souls").GetComponent<Text>().text = Control.instance.total.ToString();
		transform.Find("c/c/stats/distance").GetComponent<Text>().text = LevelSystem.instance.metros.ToString("0.0");
		transform.Find("c/c/stats/score").GetComponent<Text>().text = Control.instance.points.ToString();
		transform.Find("c/c/stats/combo").GetComponent<Text>().text = Control.instance.bonusPoints.ToString();
		transform.Find("c/c/stats/doubler").gameObject.SetActive(Stats.doubleStars);

		points = Control.instance.points;
	}

	public override void Show()
    {
		// The general section is shown before base.Show registers this one.
		StoreGeneral.instance.general.Show();
		base.Show();
    }
}
