/*
 * Central menu controller reached through a static instance. Awake loads saved data and
 * initializes subsystems in a fixed order, Start picks the first screen, and Update handles the
 * back key and animates the soul and feather counters toward the stored totals. Sections report
 * through Shown, which builds the previousSection history that Back walks. The Go methods and
 * EndGame switch between menu screens and a run, and inGame stops the counter animation during
 * play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class StoreGeneral : MonoBehaviour {

   
    public static StoreGeneral instance = null;

    public Control control;
    public Audio audioSc;

    /// <summary>
    /// GoPlayHide sets this true and EndGame sets it false; while it is true the counters do not
    /// animate.
    /// </summary>
    public static bool inGame;

    public Results results;
    public Section menu;
    public Home home;
    public GeneralSection general;
    public PowerupsSection powerups;
    public UpgradeSection upgrades;

    public HUD hud;

    public MissionsSection challenges;
    public PetSection meemos;
    public Section options;
    public PinataSection pinata;
    public Section ranking;
    public SocialSection social;
    public Section stats;
    public Section store;

    public SavemeMenu saveme;
    public WheelMenu jackpot;

    public Pause pause;
    public GetPetPopup getpet;
    public NoPetsPopup nopet;
    public LevelRewardPopup getReward;
    public GenericRewardPopup getGenericReward;
    public RunesPopup buyRunes;
    public LanguagePopup languagepopup;
    public FpsWarning fpswarning;
    public DevMessage devMessage;
    public SureClose sureClose;
    public RateMePopup rateMe;
    public DailyReward daily;
    public Tutorial tutorial;

    public Section currentSection;
    public List<Section> previousSection;

    /// <summary>
    /// The displayed souls and feathers, held as floats and animated toward the Stats values.
    /// </summary>
    float currentSouls, currentFeathers;
    /// <summary>
    /// Signed amounts per second by which each display moves; zero when the display already
    /// matches.
    /// </summary>
    int currentIncreaseSouls, currentIncreaseFeathers;
    float lastSeconds;
    int lastPetTime;

    public void Awake()
    {
        Screen.fullScreen = false;

        // When the marker key is missing, every PlayerPrefs entry is wiped before anything loads.
        // The marker is then written, so later launches skip the wipe while the key exists.
        if (!SPlayerPrefs.HasKey("sappl"))
        {
            PlayerPrefs.DeleteAll();
            SPlayerPrefs.SetInt("sappl", 0);
        }

        instance = this;

        // Initialization order: options, then Stats, then pet, boost and skill data, and last the
        // audio and control objects.
        Options.Load();

        Stats.Initialize();
        Stats.Load();
        PetStats.Initialize();
        Pet.Restart();
        BoostsStats.Initialize();
        Skills.Initialize();
        audioSc.AudioAwake();
        control.ControlAwake();
    }

    void Start()
    {
        previousSection = new List<Section>();
        // The counters start equal to the stored totals, so nothing animates on the first menu.
        currentSouls = Stats.souls;
        currentFeathers = Stats.feathers;

        hud.Hide();

        // A language of -1 means none has been chosen yet. It is set to 0, and the language popup
        // shows instead of the home screen, dev message and daily reward.
        if (Options.language != -1)
        {
            
            home.Show();
            devMessage.Show();
            daily.Show();
        }
        else
        {
            Options.language = 0;
            languagepopup.Show();
        }
        Audio.instance.StartLoop(Audio.Clips.Menu, 1f, 0);
             
    }

    public void Update()
    {
        // Accumulative values of Souls and Feathers
        int totalSouls = Mathf.RoundToInt(currentSouls);
        int totalFeathers = Mathf.RoundToInt(currentFeathers);

        if (Input.GetKeyDown(KeyCode.Escape)) sureClose.Show();

        // This holds whenever real time has moved on since the last check, so pet notifications
        // are checked on nearly every frame.
        if (Time.realtimeSinceStartup - lastSeconds > 0)
        {
            lastSeconds = Time.realtimeSinceStartup;
            PetStats.CheckNotification();
        }

        if ( !inGame && !Control.instance.onTransition )
        {
            #region Souls

            // The first frame with a gap sets currentIncreaseSouls to the gap, which then acts as
            // a rate. Each later frame moves the display by rate * unscaledDeltaTime, at least
            // 0.25. With display 80 and stored 100 the rate is 20, about 0.32 per frame at 60 fps,
            // so the display catches up in about a second.
            if (totalSouls != Stats.souls)
            {
                // Souls has to increase
                if (currentIncreaseSouls > 0)
                {
                    // Upward moves are clamped to the stored total, so the display never
                    // overshoots.
                    currentSouls = Mathf.Clamp(currentSouls + Mathf.Clamp(currentIncreaseSouls * Time.unscaledDeltaTime, 0.25f, float.MaxValue), 0, Stats.souls);

                    // If increase is too big and has to decrease now
                    if (Stats.souls - totalSouls > currentIncreaseSouls || Stats.souls - totalSouls < 0)
                    {
                        currentIncreaseSouls = Stats.souls - totalSouls;
                        // The text turns green while counting up, red while counting down and
                        // white when equal, then fades back to white below.
                        general.transform.Find("total_soul/body/text").GetComponent<Text>().color = totalSouls != Stats.souls ? totalSouls < Stats.souls ? Color.green : Color.red : Color.white;
                    }
                }
                // Souls has to decrease (i.e. overyield or buy)
                else if (currentIncreaseSouls < 0)
                {
                    // Downward moves are clamped between the stored total and the start value,
                    // Stats.souls - currentIncreaseSouls. Going from 80 down to 50 gives a rate of
                    // -30 and bounds of 50 to 80.
                    currentSouls = Mathf.Clamp(currentSouls + Mathf.Clamp(currentIncreaseSouls * Time.unscaledDeltaTime, float.MinValue, -0.25f), Stats.souls, Stats.souls - currentIncreaseSouls);

                    // If decrease is too big and has to increase now
                    if (Stats.souls - totalSouls < currentIncreaseSouls || Stats.souls - totalSouls > 0)
                    {
                        currentIncreaseSouls = Stats.souls - totalSouls;
                        general.transform.Find("total_soul/body/text").GetComponent<Text>().color = totalSouls != Stats.souls ? totalSouls < Stats.souls ? Color.green : Color.red : Color.white;
                    }
                }
                else
                {
                    currentIncreaseSouls = Stats.souls - totalSouls;
                    general.transform.Find("total_soul/body/text").GetComponent<Text>().color = totalSouls != Stats.souls ? totalSouls < Stats.souls ? Color.green : Color.red : Color.white;
                }
            }
            else
            {
                // Resets once the rounded display matches, so the next change starts a fresh rate.
                currentIncreaseSouls = 0;
            }

            #endregion

            #region Feathers

            // Feathers use the same rate and clamp scheme as souls.
            if (totalFeathers != Stats.feathers)
            {
                // Feathers has to increase
                if (currentIncreaseFeathers > 0)
                {
                    currentFeathers = Mathf.Clamp(currentFeathers + Mathf.Clamp(currentIncreaseFeathers * Time.unscaledDeltaTime, 0.25f, float.MaxValue), 0, Stats.feathers);
                    // If increase is too big and has to decrease now
                    if (Stats.feathers - totalFeathers > currentIncreaseFeathers || Stats.feathers - totalFeathers < 0)
                    {
                        currentIncreaseFeathers = Stats.feathers - totalFeathers;
                        general.transform.Find("total_feather/body/text").GetComponent<Text>().color = totalFeathers != Stats.feathers ? totalFeathers < Stats.feathers ? Color.green : Color.red : Color.white;
                    }
                }
                // Feathers has to decrease (i.e. buy)
                else if (currentIncreaseFeathers < 0)
                {
                    currentFeathers = Mathf.Clamp(currentFeathers + Mathf.Clamp(currentIncreaseFeathers * Time.unscaledDeltaTime, float.MinValue, -0.25f), Stats.feathers, Stats.feathers - currentIncreaseFeathers);

                    // If decrease is too big and has to increase now
                    if (Stats.feathers - totalFeathers < currentIncreaseFeathers || Stats.feathers - totalFeathers > 0)
                    {
                        currentIncreaseFeathers = Stats.feathers - totalFeathers;
                        general.transform.Find("total_feather/body/text").GetComponent<Text>().color = totalFeathers != Stats.feathers ? totalFeathers < Stats.feathers ? Color.green : Color.red : Color.white;
                    }
                }
                else
                {
                    currentIncreaseFeathers = Stats.feathers - totalFeathers;
                    general.transform.Find("total_feather/body/text").GetComponent<Text>().color = totalFeathers != Stats.feathers ? totalFeathers < Stats.feathers ? Color.green : Color.red : Color.white;
                }
            }
            else
            {
                currentIncreaseFeathers = 0;
            }

            #endregion

            totalSouls = Mathf.RoundToInt(currentSouls);
            totalFeathers = Mathf.RoundToInt(currentFeathers);

            // Each frame the colour moves 2 * deltaTime of the way back to white.
            general.transform.Find("total_soul/body/text").GetComponent<Text>().color = Color.Lerp(general.transform.Find("total_soul/body/text").GetComponent<Text>().color, Color.white, Time.deltaTime*2f);
            general.transform.Find("total_feather/body/text").GetComponent<Text>().color = Color.Lerp(general.transform.Find("total_feather/body/text").GetComponent<Text>().color, Color.white, Time.deltaTime*2f);

            general.transform.Find("total_soul/body/text").GetComponent<Text>().text = totalSouls.ToString();
            general.transform.Find("total_feather/body/text").GetComponent<Text>().text = totalFeathers.ToString();

        }
    }

    /// <summary>
    /// Hides the current section, shows the last entry in previousSection, and then drops the last
    /// two entries of the list as it stands after that Show call. With an empty history, only the
    /// hide happens.
    /// </summary>
    public void Back()
    {
        Audio.instance.Play(Audio.Clips.Button, 1, 0);
        currentSection.Hide();
        if (previousSection.Count > 0)
        {
            previousSection[previousSection.Count - 1].Show();
            previousSection.RemoveAt(previousSection.Count - 1);
            previousSection.RemoveAt(previousSection.Count - 1);
        }
    }

    /// <summary>
    /// Called with the section being shown. The old current section is pushed onto the history
    /// unless it is already on top, so the same section is never pushed twice in a row.
    /// </summary>
    public void Shown(Section _section)
    {
        if (currentSection != null)
        {
            if (previousSection.Count == 0 || previousSection[previousSection.Count - 1] != currentSection)
            {
                previousSection.Add(currentSection);
            }
        }

        currentSection = _section;
    }

    public void GoRanking()
    {
        Ranking.EnterRanking();
    }

    /// <summary>
    /// Switches the music back to the menu loop and replaces the current section with the results
    /// screen and the rate-me popup.
    /// </summary>
    public void EndGame()
    {
        inGame = false;
        Audio.instance.StartLoop(Audio.Clips.Menu, 1f, 0);
        Audio.instance.StopLoop(Audio.Clips.InGame);
        currentSection.Hide();
        results.Show();
        rateMe.Show();
    }

    public void GoMenu()
    {
        currentSection.Hide();
        general.Show();
        menu.Show();
    }

    public void GoHome()
    {
        Audio.instance.Play(Audio.Clips.Button, 1, 0);
        currentSection.Hide();
        general.Hide();
        home.Show();
    }

    /// <summary>
    /// Starts a run from the menu: it resets Control, fades the menu music and begins Control's
    /// transition. GoPlayHide holds the in-game setup itself.
    /// </summary>
    public void GoPlay()
    {
        Audio.instance.Play(Audio.Clips.Button, 1, 0);
        Publi.GoIngame();
        Control.instance.Restart();
        StartGame();
        Analytics.GoPlay();
    }

    /// <summary>
    /// Sets inGame true and prepares missions and boosts before Control.StartGame runs. It then
    /// hides every menu screen, including results if open, before the tutorial check.
    /// </summary>
    public void GoPlayHide()
    {
        Control.instance.Restart();
        inGame = true;
        MissionManagement.StartGame();
        BoostsStats.SetBonuses();
        Control.instance.StartGame();
        currentSection.Hide();
        if (results.gameObject.activeSelf) results.Hide();
        general.Hide();
        tutorial.Check();
    }

    void StartGame()
    {
        Audio.instance.FadeLoop(Audio.Clips.Menu);
        Control.instance.Transition();
    }
}
