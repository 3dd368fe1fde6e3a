/*
 * Keeps one manager object alive across scenes; it owns the player's stats, money, inventory and
 * achievement flags, plays music and sound effects, and saves and loads all of it through
 * PlayerPrefs. Awake keeps the first instance and subscribes SceneLoaded. On every scene load,
 * SceneLoaded rebinds the HUD from CurrentSceneManager's statics, starts stat drains for that
 * location and swaps the music. Each stat change is written through its slider, so the slider's
 * range clamps the stored value, and hygiene and fatigue also set the multipliers for later
 * immunity and HP damage. Sleep advances the day and saves before day 15. From then on it ends the
 * run through GameOverScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//The manager of the game
public class GameManager : MonoBehaviour
{
    //Enum for representing which way is the character currently looking
    public enum Facing
    {
        Left = 0,
        Right = 1,
        Front = 2,
        Back = 3
    }

    //Enum for representing user status
    public enum Status
    {
        Healthy = 0,
        Contaminated = 1,
        Infected = 2,
        Immune = 3
    }

    #region Single Instance

    public static GameManager instance;

    /// <summary>
    /// The first instance sets up audio and survives scene loads. Any later copy that arrives with
    /// a scene is destroyed.
    /// </summary>
    private void Awake()
    {
        //Handling singleton
        if (instance == null)
        {
            instance = this;
            engLang = PlayerPrefs.GetInt("English", 1) == 1;
            current = Facing.Front;
            position = Vector2.zero;
            pause = false;
            // Five SFX sources let up to five clips overlap. Their mute and volume settings come
            // from PlayerPrefs defaults, the same as the music source.
            sfxSource = new AudioSource[5];
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            for (int i = 0; i < 5; i++)
            {
                sfxSource[i] = gameObject.AddComponent<AudioSource>();
                sfxSource[i].playOnAwake = false;
                sfxSource[i].mute = PlayerPrefs.GetInt("SfxMute", 0) == 1;
                sfxSource[i].volume = PlayerPrefs.GetFloat("SfxVolume", 1f);
            }
            musicSource.clip = BGM1;
            musicSource.mute = PlayerPrefs.GetInt("MusicMute", 0) == 1;
            musicSource.volume = PlayerPrefs.GetFloat("MusicVolume", 1f);
            musicSource.Play();
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // The return skips the subscription below, so only the surviving instance listens for
            // scene loads.
            Destroy(gameObject);
            return;
        }

        // BackToMenu removes this handler before destroying the object. Without that, a destroyed
        // manager would still be called on later loads.
        SceneManager.sceneLoaded += SceneLoaded;
    }

    #endregion Single Instance

    #region Stats

    //Default stats
    public int maxHP, maxImmunity, maxFtg, maxHyg;
    /// <summary>
    /// These values are pushed into the HUD sliders on every change and read back, so they stay
    /// within each slider's range. SceneLoaded sets that range from the max fields.
    /// </summary>
    private int HP, immunity, fatigue, hygiene;
    private int dayCount;
    private int moneyCount;
    /// <summary>
    /// This holds Time.time from when the player left Home through a door. SceneLoaded compares it
    /// with the current time on returning Home.
    /// </summary>
    public float timeLeftHouse;
    /// <summary>
    /// Eat sets this to -1, so the next Sleep raises it to 0 and no hunger penalty applies.
    /// </summary>
    private int daysHaventEaten;
    public Status status;
    /// <summary>
    /// Doors writes these before loading a scene. SceneLoaded applies current to the player's
    /// facing.
    /// </summary>
    public static Vector2 position;
    public static Facing current = Facing.Front;

    /// <summary>
    /// immHygMod comes from hygiene and hpFtgMod from fatigue. Both stay 0 until HygieneHit and
    /// FatigueHit run, which Load ensures.
    /// </summary>
    private float immHygMod, hpFtgMod;

    /// <summary>
    /// Load fills keys ItemCode1 to ItemCode18, and Save reads each of these keys, so every one
    /// must be present.
    /// </summary>
    public Dictionary<string, int> itemQuantity; //int ItemCode item id, int quantity
    /// <summary>
    /// Keys run 1 to 12. Save, Load and GameOverScreen all index this range.
    /// </summary>
    public Dictionary<int, bool> achievementThisRun;
    private string displayedStatus;

    //Handling input from other class for account or other saved data centric
    public static bool engLang;
    public static bool _HS, _M, _V, _S, _CT;

    //Handling input from other class for regulating the gameplay
    public static bool pause;
    /// <summary>
    /// These are run-wide flags that GameOverScreen checks when it grants achievements.
    /// </summary>
    public static bool checkedUp, bumped, broke;
    public static int points, sanitizersBought, masksBought, vitaminsBought;

    //Handling input from other class for displaying necessary stuff
    public Slider sliderHP, sliderImm, sliderFtg, sliderHyg;
    public Text statusTxt, coinTxt, daysTxt;

    #endregion Stats

    #region Sfx and BGM

    public AudioClip BGM, BGM1, BGM3, click;

    #endregion Sfx and BGM

    #region Methods

    /// <summary>
    /// Daily purchase counters and flags are cleared before Load, and the HUD is filled afterward
    /// so it shows the loaded values.
    /// </summary>
    private void Start()
    {
        //Assign default values
        sanitizersBought = 0;
        masksBought = 0;
        vitaminsBought = 0;
        _CT = false;
        _HS = false;
        _M = false;
        _S = false;
        _V = false;
        pause = false;

        immunity = maxImmunity;
        hygiene = maxHyg;
        Load();
        UpdateSliders();
        statusTxt.text = "Status: " + displayedStatus;
        coinTxt.text = moneyCount.ToString();
        // Only 0 and 1 take the singular form, so 1 shows as "1 day passed" and 3 as "3 days
        // passed".
        daysTxt.text = dayCount < 2 ? dayCount.ToString() + " day passed" : dayCount.ToString() + " days passed";
    }

    //Get the current money possesed
    public int GetCurrentMoney()
    {
        return moneyCount;
    }

    //Get the day count
    public int GetCurrentDay()
    {
        return dayCount;
    }

    //Back to main menu
    public void BackToMenu()
    {
        // Pause and GameOverScreen.Over set timeScale to 0, so it is restored before returning to
        // the menu.
        Time.timeScale = 1;
        SceneManager.sceneLoaded -= SceneLoaded;
        SceneManager.LoadScene(0);
        // The manager is destroyed so the next run builds a fresh instance and loads its state
        // again.
        Destroy(gameObject);
    }

    #endregion Methods

    #region SFX
    public void PlaySfx(AudioClip sfx)
    {
        // The first idle source plays the clip. If all five are busy, source 0 is cut off and
        // reused.
        for (int i = 0; i < 5; i++)
        {
            if (!sfxSource[i].isPlaying) {
                sfxSource[i].clip = sfx;
                sfxSource[i].Play();
                return;
            }
        }
        sfxSource[0].clip = sfx;
        sfxSource[0].Play();
    }
    #endregion SFX

    #region Slider stuffs

    public Animator anim;
    private Rigidbody2D rb;

    private AudioSource musicSource;
    private AudioSource[] sfxSource;

    //What everytime we shift to new scene, we need to load few stuffs
    private void SceneLoaded(Scene scene, LoadSceneMode sceneMode)
    {
        // Display loaded stats in new scene
        anim = PlayerMovement.instance.GetComponent<Animator>();
        // The Animator and Rigidbody2D are fetched again because the player object belongs to the
        // newly loaded scene.
        rb = PlayerMovement.instance.GetComponent<Rigidbody2D>();

        // The manager survives loads, so its coroutines keep running. The previous location's
        // drains must stop before new ones start.
        if (coHyg != null) StopCoroutine(coHyg);
        if (coImmu != null) StopCoroutine(coImmu);

        // CurrentSceneManager fills these statics in its Awake, which Unity runs before
        // sceneLoaded fires.
        statusTxt = CurrentSceneManager.status;
        coinTxt = CurrentSceneManager.coin;
        daysTxt = CurrentSceneManager.days;
        statusTxt.text = "Status: " + displayedStatus;
        coinTxt.text = moneyCount.ToString();
        daysTxt.text = dayCount < 2 ? dayCount.ToString() + " day passed" : dayCount.ToString() + " days passed";

        sliderHP = CurrentSceneManager.sliderHP;
        sliderImm = CurrentSceneManager.sliderImm;
        sliderFtg = CurrentSceneManager.sliderFtg;
        sliderHyg = CurrentSceneManager.sliderHyg;
        // Each maxValue is set before UpdateSliders so the clamp uses the correct range.
        sliderHP.maxValue = maxHP;
        sliderImm.maxValue = maxImmunity;
        sliderFtg.maxValue = maxFtg;
        sliderHyg.maxValue = maxHyg;
        UpdateSliders();

        switch (CurrentSceneManager.currentLoc)
        {
            case CurrentSceneManager.Location.Home:
                // timeLeftHouse minus Time.time is negative, so fatigue rises. For example,
                // leaving at 100 s and returning at 400 s gives -300 / 60 = -5, which adds 5
                // fatigue.
                FatigueHit((int)(timeLeftHouse - Time.time) / 60);
                PlayerMovement.instance.ChangeToUnmasked();

                if (musicSource.clip != BGM1)
                {
                    musicSource.clip = BGM1;
                    musicSource.Play();
                }
                break;
            case CurrentSceneManager.Location.Street:
                // Each location sets how often hygiene and immunity each lose 1 point. The rates
                // are every 2 s and every 3 s unmasked (5 s masked) on the street, 5 s and 5 s (7
                // s) in the store, and 10 s and 10 s (15 s) in the clinic. Home starts no drain.
                coHyg = StartCoroutine(GettingDirty(2f));
                if (PlayerMovement.IsMasked()) coImmu = StartCoroutine(LosingImm(5f));
                else coImmu = StartCoroutine(LosingImm(3f));

                if (musicSource.clip != BGM1)
                {
                    musicSource.clip = BGM1;
                    musicSource.Play();
                }
                break;
            case CurrentSceneManager.Location.Store:
                coHyg = StartCoroutine(GettingDirty(5f));
                if (PlayerMovement.IsMasked()) coImmu = StartCoroutine(LosingImm(7f));
                else coImmu = StartCoroutine(LosingImm(5f));

                if (musicSource.clip != BGM)
                {
                    musicSource.clip = BGM;
                    musicSource.Play();
                }
                break;
            case CurrentSceneManager.Location.Clinic:
                coHyg = StartCoroutine(GettingDirty(10f));
                if (PlayerMovement.IsMasked()) coImmu = StartCoroutine(LosingImm(15f));
                else coImmu = StartCoroutine(LosingImm(10f));

                if (musicSource.clip != BGM3)
                {
                    musicSource.clip = BGM3;
                    musicSource.Play();
                }
                break;
        }
        // The stored facing is applied after the HUD is rebound, and movement stays blocked while
        // the transition plays.
        StartCoroutine(SetDirection(current));
        StopMoving();
        StartCoroutine(WaitTransition());

        HomeItemManager.HasDoneOtherStuff();
    }

    //Refreshes quickly
    private void UpdateSliders()
    {
        // Each value is written to its slider and read back, so an out-of-range stat is clamped.
        // For example, HP 120 on a 0–100 slider becomes 100.
        sliderHP.value = HP;
        HP = (int)sliderHP.value;
        sliderImm.value = immunity;
        immunity = (int)sliderImm.value;
        sliderFtg.value = fatigue;
        fatigue = (int)sliderFtg.value;
        sliderHyg.value = hygiene;
        hygiene = (int)sliderHyg.value;
    }

    //HP changes
    public void HealthHit(int damage)
    {
        float mod;
        // Zero or negative damage counts as healing. It adds half the amount to points, so -10
        // gives +5 points, and the fatigue multiplier does not apply.
        if (damage <= 0)
        {
            points -= damage / 2;
            mod = 1;
        }
        else
        {
            mod = hpFtgMod;
        }

        HP -= (int)(damage * mod);
        // This explicit cap holds HP at maxHP even after Sleep lowers maxHP below the slider's
        // maxValue.
        HP = HP > maxHP ? maxHP : HP;
        sliderHP.value = HP;
        HP = (int)sliderHP.value;
        // Health at or below 0 after the slider clamp ends the run immediately.
        if (HP <= 0) CurrentSceneManager.gameOverScreen.Over(GameOverScreen.GameOver.ZeroHP);
    }

    //Immunity changes
    public void ImmunityHit(int damage)
    {
        float mod;
        // Positive damage is scaled by hygiene and doubled while infected. For example, hygiene 40
        // gives 1.5, infection raises it to 3, and 1 damage becomes 3.
        if (damage <= 0) mod = 1;
        else if (status == Status.Infected) mod = immHygMod * 2;
        else mod = immHygMod;
        // The cast truncates, so 1 damage at a multiplier of 1.25 still removes only 1.
        immunity -= (int)(damage * mod);
        sliderImm.value = immunity;
        immunity = (int)sliderImm.value;
    }

    //Hygiene changes
    public void HygieneHit(int damage)
    {
        hygiene -= damage;
        sliderHyg.value = hygiene;
        hygiene = (int)sliderHyg.value;

        // The thresholds are below 20 for 2, below 50 for 1.5, below 75 for 1.25, and 1 otherwise.
        // For example, hygiene 60 gives 1.25.
        immHygMod = hygiene < 20 ? 2 : hygiene < 50 ? 1.5f : hygiene < 75 ? 1.25f : 1;
    }

    //Fatigue changes
    public void FatigueHit(int restored)
    {
        fatigue -= restored;
        // While infected, resting cannot bring fatigue below 20. Increases are not affected.
        if (status == Status.Infected && restored > 0) fatigue = fatigue < 20 ? 20 : fatigue;
        sliderFtg.value = fatigue;
        fatigue = (int)sliderFtg.value;

        // The thresholds are above 75 for 2, above 50 for 1.5, above 25 for 1.25, and 1 otherwise.
        // This multiplier scales later positive HP damage.
        hpFtgMod = fatigue > 75 ? 2 : fatigue > 50 ? 1.5f : fatigue > 25 ? 1.25f : 1;

        // The game-over check runs after the slider clamp.
        if (fatigue >= 100) CurrentSceneManager.gameOverScreen.Over(GameOverScreen.GameOver.TotalFatigue);
    }

    //Money changes
    public void IncreaseMoney(int amount)
    {
        moneyCount += amount;
        coinTxt.text = moneyCount.ToString();
        // Once set, broke stays true for the run. It blocks achievement 11.
        if (moneyCount < 100) broke = true;
        // Only an exact balance of 0 sets achievement 10.
        if (moneyCount == 0) achievementThisRun[10] = true;
    }

    //Get HP
    public int GetHP()
    {
        return HP;
    }

    //Huge outbreak occured. Are we immune?
    public void SickCheck()
    {
        // The chance of falling sick is 1 minus immunity / maxImmunity, so immunity 70 of 100
        // gives a 30% chance. Immune players are skipped.
        if (UnityEngine.Random.Range(0f, 1f) > (float)immunity / maxImmunity && status != Status.Immune)
        {
            // A mask leaves the player Contaminated with no point loss. Eat later turns
            // Contaminated into Infected.
            if (PlayerMovement.IsMasked()) status = Status.Contaminated;
            else
            {
                status = Status.Infected;
                points -= 100;
            }
        }
    }

    //Get Immunity
    public int GetImmunity()
    {
        return immunity;
    }

    //Get Hygiene
    public int GetHygiene()
    {
        return hygiene;
    }

    //Get Fatigue
    public int GetFatigue()
    {
        return fatigue;
    }

    #endregion Slider stuffs

    #region Save System

    //Save every data onto player prefs
    private void Save()
    {
        PlayerPrefs.SetInt("Health", HP);
        PlayerPrefs.SetInt("MaxHP", maxHP);
        PlayerPrefs.SetInt("Immunity", immunity);
        PlayerPrefs.SetInt("Fatigue", fatigue);
        PlayerPrefs.SetInt("Hygiene", hygiene);
        PlayerPrefs.SetInt("DaysCount", dayCount);
        PlayerPrefs.SetInt("Money", moneyCount);
        PlayerPrefs.SetInt("Status", (int)status);
        PlayerPrefs.SetInt("DaysHaveNotEaten", daysHaventEaten);
        PlayerPrefs.SetInt("Points", points);
        PlayerPrefs.SetString("DisplayedStatus", displayedStatus);
        // The loop indexes the dictionary directly, so every key from Load must still exist.
        for (int i = 1; i <= 18; i++)
        {
            PlayerPrefs.SetInt("ItemCode" + i.ToString(), itemQuantity["ItemCode" + i.ToString()]);
        }
        for (int i = 1; i <= 12; i++)
        {
            PlayerPrefs.SetInt("AchievementThisRunCode" + i.ToString(), achievementThisRun[i] ? 1 : 0);
        }

        PlayerPrefs.SetInt("Bumped", bumped ? 1 : 0);
        PlayerPrefs.SetInt("CheckedUp", checkedUp ? 1 : 0);
        PlayerPrefs.SetInt("Broke", broke ? 1 : 0);
    }

    //Load every data onto player prefs
    private void Load()
    {
        if (PlayerPrefs.GetInt("English", 0) == 1) engLang = true;
        HP = PlayerPrefs.GetInt("Health", 100);
        maxHP = PlayerPrefs.GetInt("MaxHP", 100);
        immunity = PlayerPrefs.GetInt("Immunity", 100);
        fatigue = PlayerPrefs.GetInt("Fatigue", 0);
        hygiene = PlayerPrefs.GetInt("Hygiene", 100);
        dayCount = PlayerPrefs.GetInt("DaysCount", 0);
        moneyCount = PlayerPrefs.GetInt("Money", 300);
        status = (Status)PlayerPrefs.GetInt("Status", 0);
        daysHaventEaten = PlayerPrefs.GetInt("DaysHaveNotEaten", 0);
        points = PlayerPrefs.GetInt("Points", 0);
        displayedStatus = PlayerPrefs.GetString("DisplayedStatus", "Unknown");

        itemQuantity = new Dictionary<string, int>();
        for (int i = 1; i <= 18; i++)
        {
            itemQuantity.Add("ItemCode" + i.ToString(), PlayerPrefs.GetInt("ItemCode" + i.ToString(), 0));
        }

        achievementThisRun = new Dictionary<int, bool>();
        for (int i = 1; i <= 12; i++)
        {
            achievementThisRun.Add(i, PlayerPrefs.GetInt("AchievementThisRunCode" + i.ToString(), 0) == 1);
        }

        bumped = PlayerPrefs.GetInt("Bumped", 0) == 1;
        checkedUp = PlayerPrefs.GetInt("CheckedUp", 0) == 1;
        broke = PlayerPrefs.GetInt("Broke", 0) == 1;

        // Zero-amount calls push the loaded values through the sliders, compute both damage
        // multipliers and set broke from the loaded balance. The HP and immunity calls use a
        // multiplier of 1 for zero, so they run safely before FatigueHit and HygieneHit set the
        // multipliers.
        HealthHit(0);
        ImmunityHit(0);
        FatigueHit(0);
        HygieneHit(0);
        IncreaseMoney(0);
    }

    #endregion Save System

    #region Other stuffs

    //Handling the displayed stats when scene loaded
    public void UpdateStatus()
    {
        // Healthy and Contaminated both show Negative, so a contamination stays hidden on the HUD.
        switch (status)
        {
            case Status.Healthy:
                displayedStatus = "Negative";
                break;
            case Status.Contaminated:
                displayedStatus = "Negative";
                break;
            case Status.Infected:
                displayedStatus = "Positive";
                break;
            case Status.Immune:
                displayedStatus = "Cured";
                break;
        }
        statusTxt.text = "Status: " + displayedStatus;
    }

    //Go to bed
    public void Sleep()
    {
        sanitizersBought = 0;
        masksBought = 0;
        vitaminsBought = 0;
        _CT = false;
        _HS = false;
        _M = false;
        _S = false;
        _V = false;

        // An infected player with immunity below 20 loses 10 maxHP per night.
        if (status == Status.Infected)
        {
            if (immunity < 20) maxHP -= 10;

            // The recovery chance is a percentage equal to immunity / 4 plus HP / 5. For example,
            // immunity 60 and HP 80 give 15 + 16 = 31%.
            if (UnityEngine.Random.Range(0f, 100f) < immunity / 4f + HP / 5f)
            {
                status = Status.Immune;
            }
        }
        else if (status == Status.Healthy) points += 50;

        // Every night costs HP and hygiene, and the positive argument to FatigueHit lowers fatigue
        // by 20.
        HealthHit(10);
        FatigueHit(20);
        HygieneHit(10);
        UpdateSliders();

        dayCount += 1;
        daysHaventEaten += 1;
        // If the player did not eat today, the counter reaches at least 1. That costs 10 points
        // and adds 5 fatigue per day without food, so a second hungry night adds 10.
        if (daysHaventEaten > 0) points -= 10;
        FatigueHit(daysHaventEaten * -5);

        daysTxt.text = dayCount < 2 ? dayCount.ToString() + " day passed" : dayCount.ToString() + " days passed";

        // Days 0 to 14 save progress. From day 15, the ending depends on whether points reach
        // 1000.
        if (dayCount < 15) Save();
        else if (points >= 1000) CurrentSceneManager.gameOverScreen.Over(GameOverScreen.GameOver.BackToNormal);
        else CurrentSceneManager.gameOverScreen.Over(GameOverScreen.GameOver.LongerQuarantine);
    }

    //Eat food
    public void Eat()
    {
        if (status == Status.Contaminated)
        {
            status = Status.Infected;
            points -= 100;
        }
        // Setting -1 rather than 0 cancels the increment in the next Sleep, so that night has no
        // hunger penalty.
        daysHaventEaten = -1;
    }

    //Pausing and unpausing the game while displaing the pause UIs
    public static void Pause(bool pausing)
    {
        // Pausing is refused while movement is blocked, such as during transitions or the clinic
        // checkup. Unpausing always works.
        pause = pausing && PlayerMovement.canMove;
        Time.timeScale = pause ? 0 : 1;
        CurrentSceneManager.pauseCanvas.SetActive(pause);
    }

    //Stop moving the player
    public void StopMoving()
    {
        // Zeroing velocity and both move floats halts the player and its walk animation together.
        rb.velocity = Vector2.zero;
        anim.SetFloat("MoveX", 0f);
        anim.SetFloat("MoveY", 0f);
    }

    //Set the pleyr direction
    public IEnumerator SetDirection(Facing direction)
    {
        // The first frame wait lets the scene finish loading. The direction float is then held for
        // two frames before StopMoving zeroes it.
        yield return null;
        switch (direction)
        {
            case Facing.Back:
                anim.SetFloat("MoveY", 10);
                break;
            case Facing.Left:
                anim.SetFloat("MoveX", -10);
                break;
            case Facing.Front:
                anim.SetFloat("MoveY", -10);
                break;
            case Facing.Right:
                anim.SetFloat("MoveX", 10);
                break;
        }
        yield return null;
        yield return null;
        StopMoving();
    }

    //After door opens and closed
    private IEnumerator WaitTransition()
    {
        // Movement stays blocked for two frames plus 1.25 s while the door transition plays. The
        // sliders refresh after the first two frames.
        PlayerMovement.canMove = false;
        yield return null;
        yield return null;
        UpdateSliders();
        yield return new WaitForSeconds(1.25f);
        PlayerMovement.canMove = true;
    }

    //Quickly lost hygiene stat based on location
    private IEnumerator GettingDirty(float time)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            // The loop holds the next hit while paused and resumes the interval once the pause
            // ends.
            while (pause)
            {
                yield return null;
            }
            HygieneHit(1);
            yield return new WaitForSeconds(time);
        }
    }

    //Quickly lost immunity stat based on location
    private IEnumerator LosingImm(float time)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            while (pause)
            {
                yield return null;
            }
            ImmunityHit(1);
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// These handles let SceneLoaded stop the previous location's drains.
    /// </summary>
    private Coroutine coHyg, coImmu;

    #endregion Other stuffs
}
