/*
 * Runs the main menu. It loads audio and language settings from PlayerPrefs into toggles, sliders
 * and audio sources, and shows the 12 achievements as locked or unlocked. Setting edits change
 * only the fields and sources until SaveChanges writes them, while Cancel reloads everything from
 * PlayerPrefs. Starting or resetting a game goes through newGamePanel and DeleteProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Index i - 1 holds achievement code i, so Start needs at least 12 entries in each array.
    /// </summary>
    public string[] achievementTitleIndo = new string[12], achievementTitleEnglish = new string[12];
    public Text[] achievementTexts = new Text[12];
    public Image[] achievementImages = new Image[12];
    public GameObject newGamePanel;
    public GameObject achievement12Panel;
    public Button continueButton;
    public Canvas mainCanvas;

    public Toggle musicToggle, sfxToggle;
    public Slider musicSlider, sfxSlider;
    public AudioSource musicSource;
    public AudioClip click;
    public Toggle engToggleLang, indoToggleLang;
    public Text ach12Desc;
    [TextArea(3, 10)] public string ach12DescIndo, ach12DescEng;
    public Sprite[] achievementLocked;
    public Sprite[] achievementUnlocked;
    public AutoTextUpdater[] langList;
    public Sprite howtoplayIndo;
    public Sprite howtoplayEng;

    /// <summary>
    /// music and sfx mean muted, the inverse of their toggles. They and the volumes are pending
    /// values that only SaveChanges stores; indo is whatever ChangeToIndo last received.
    /// </summary>
    bool music, sfx, indo;
    float musicF, sfxF;
    Canvas currentCanvas;
    AudioSource sfxSource;

    /// <summary>
    /// Forces fullscreen at 16:10 from the monitor height, multiplying before dividing. For
    /// example, a height of 1080 gives 1728 by 1080.
    /// </summary>
    private void Awake()
    {
        Screen.SetResolution(Screen.currentResolution.height * 16 / 10, Screen.currentResolution.height, true);
    }
    private void Start()
    {

        musicF = PlayerPrefs.GetFloat("MusicVolume", 1);
        sfxF = PlayerPrefs.GetFloat("SfxVolume", 1);
        music = PlayerPrefs.GetInt("MusicMute", 0) == 1;
        sfx = PlayerPrefs.GetInt("SfxMute", 0) == 1;
        engToggleLang.isOn = PlayerPrefs.GetInt("English", 1) == 1;
        indoToggleLang.isOn = PlayerPrefs.GetInt("English", 1) == 0;

        // The click source is built at runtime, so its mute and volume come only from the settings
        // applied below.
        sfxSource = gameObject.AddComponent<AudioSource>();
        sfxSource.playOnAwake = false;
        sfxSource.clip = click;

        // The -1 default tells a missing DaysCount apart from any stored value, so Continue is
        // disabled only when no save exists.
        if (PlayerPrefs.GetInt("DaysCount", -1) == -1)
            continueButton.interactable = false;

        // Stored volume runs 0 to 1 and the slider holds five times that; for example, 0.6 becomes
        // 3.
        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 1) * 5;
        sfxSlider.value = PlayerPrefs.GetFloat("SfxVolume", 1) * 5;

        musicToggle.isOn = !(PlayerPrefs.GetInt("MusicMute", 0) == 1);
        sfxToggle.isOn = !(PlayerPrefs.GetInt("SfxMute", 0) == 1);
        musicToggle.GetComponent<Animator>().SetBool("IsOn", musicToggle.isOn);
        sfxToggle.GetComponent<Animator>().SetBool("IsOn", sfxToggle.isOn);
        musicSource.mute = !musicToggle.isOn;
        musicSource.volume = PlayerPrefs.GetFloat("MusicVolume", 1);
        sfxSource.mute = !sfxToggle.isOn;
        sfxSource.volume = PlayerPrefs.GetFloat("SfxVolume", 1);
        for (int i = 1; i <= 12; i++)
        {
            if (PlayerPrefs.GetInt("AchievementCode" + i, 0) == 1)
            {
                achievementTexts[i - 1].text = PlayerPrefs.GetInt("English", 1) == 1 ? achievementTitleEnglish[i - 1] : achievementTitleIndo[i - 1];
                achievementImages[i - 1].sprite = achievementUnlocked[i - 1];
            }
            else
            {
                achievementTexts[i - 1].text = "???";
                achievementImages[i - 1].sprite = achievementLocked[i - 1];
            }
        }
        ach12Desc.text = PlayerPrefs.GetInt("English", 1) == 0 ? ach12DescIndo : ach12DescEng;
        GameManager.engLang = PlayerPrefs.GetInt("English", 1) == 1;
        foreach (var i in langList)
            i.Start();
    }
    public void Click() => sfxSource.Play();
    public void Play()
    {
        SceneManager.LoadScene(1);
    }
    public void Quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Confirms through newGamePanel when a saved day count is above 0, otherwise loads scene 1
    /// directly. Here a missing DaysCount counts as 0.
    /// </summary>
    public void CreateNewGame()
    {
        if (PlayerPrefs.GetInt("DaysCount", 0) > 0)
        {
            Click();
            newGamePanel.SetActive(true);
        }
        else
        {
            Play();
        }

    }
    public void CancelCreateNewGame()
    {
        newGamePanel.SetActive(false);
    }
    /// <summary>
    /// Wipes every PlayerPrefs key except audio settings, language and the 12 achievement flags. It
    /// reads these first and writes them back after DeleteAll, so missing ones come back as their
    /// defaults, for example English as 1.
    /// </summary>
    public static void DeleteProgress()
    {
        float musicF, sfxF;
        int[] ach = new int[12];
        int music, sfx, lang;
        musicF = PlayerPrefs.GetFloat("MusicVolume", 1);
        music = PlayerPrefs.GetInt("MusicMute", 0);
        sfxF = PlayerPrefs.GetFloat("SfxVolume", 1);
        sfx = PlayerPrefs.GetInt("SfxMute", 0);
        lang = PlayerPrefs.GetInt("English", 1);
        for (int i = 1; i <= 12; i++)
        {
            ach[i-1] = PlayerPrefs.GetInt("AchievementCode" + i, 0);
        }
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("MusicVolume", musicF);
        PlayerPrefs.SetInt("MusicMute", music);
        PlayerPrefs.SetFloat("SfxVolume", sfxF);
        PlayerPrefs.SetInt("SfxMute", sfx);
        PlayerPrefs.SetInt("English", lang);
        for (int i = 1; i <= 12; i++)
        {
            PlayerPrefs.SetInt("AchievementCode" + i, ach[i - 1]);
        }
    }
    /// <summary>
    /// After wiping progress, the first time achievement 12 is unset it unlocks it and shows its
    /// panel instead of loading the game. Setting it after DeleteProgress keeps it out of the wipe;
    /// later new games load scene 1 at once.
    /// </summary>
    public void NewGame()
    {
        if (PlayerPrefs.GetInt("DaysCount", 0) > 0)
        {
            DeleteProgress();
            if (PlayerPrefs.GetInt("AchievementCode12", 0) == 0)
            {
                Click();
                achievement12Panel.SetActive(true);
                PlayerPrefs.SetInt("AchievementCode12", 1);
                newGamePanel.SetActive(false);
            }
            else
            {
                Play();
            }
        }
        else
        {
            Play();
        }
    }
    /// <summary>
    /// Raises a sub-canvas to sorting order 1 and remembers it. Passing mainCanvas instead drops
    /// the remembered canvas to -1 and leaves mainCanvas as it is.
    /// </summary>
    public void ChangeCanvas(Canvas canvas)
    {
        if (canvas == mainCanvas)
        {
            currentCanvas.sortingOrder = -1;
            return;
        }
        currentCanvas = canvas;
        currentCanvas.sortingOrder = 1;
    }
    /// <summary>
    /// Reads the saved language, not an unsaved choice from ChangeToIndo.
    /// </summary>
    public void SetHowToPlay(Image image)
    {
        if (PlayerPrefs.GetInt("English", 1) == 1)
            image.sprite = howtoplayEng;
        else
            image.sprite = howtoplayIndo;
    }
    public void ChangeToIndo(bool lang)
    {
        indo = lang;
    }

    /// <summary>
    /// Slider value over 5, so 3 gives 0.6. The change is heard at once but stored only by
    /// SaveChanges.
    /// </summary>
    public void ChangeMusicVolume(float value)
    {
        musicF = value / 5;
        musicSource.volume = musicF;
    }
    public void ChangeSfxVolume(float value)
    {
        sfxF = value / 5;
        sfxSource.volume = sfxF;
    }
    public void MuteMusic(bool value)
    {
        music = !value;
        musicSource.mute = music;
    }
    public void MuteSfx(bool value)
    {
        sfx = !value;
        sfxSource.mute = sfx;
    }
    /// <summary>
    /// Restores every slider, toggle, pending value and volume from PlayerPrefs. The Pressed
    /// trigger fires only for a toggle whose state is about to change, so its animation follows the
    /// reset.
    /// </summary>
    public void Cancel()
    {
        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 1) * 5;
        sfxSlider.value = PlayerPrefs.GetFloat("SfxVolume", 1) * 5;
        if (musicToggle.isOn != !(PlayerPrefs.GetInt("MusicMute", 0) == 1))
            musicToggle.GetComponent<Animator>().SetTrigger("Pressed");
        musicToggle.isOn = !(PlayerPrefs.GetInt("MusicMute", 0) == 1);

        if (sfxToggle.isOn != !(PlayerPrefs.GetInt("SfxMute", 0) == 1))
            sfxToggle.GetComponent<Animator>().SetTrigger("Pressed");
        sfxToggle.isOn = !(PlayerPrefs.GetInt("SfxMute", 0) == 1);

        musicF = PlayerPrefs.GetFloat("MusicVolume", 1);
        sfxF = PlayerPrefs.GetFloat("SfxVolume", 1);
        music = PlayerPrefs.GetInt("MusicMute", 0) == 1;
        sfx = PlayerPrefs.GetInt("SfxMute", 0) == 1;
        engToggleLang.isOn = PlayerPrefs.GetInt("English", 1) == 1;
        indoToggleLang.isOn = PlayerPrefs.GetInt("English", 1) == 0;
        musicSource.volume = musicF;
        sfxSource.volume = sfxF;
    }
    /// <summary>
    /// Writes the pending values, storing English as 0 when indo is true and 1 otherwise. It then
    /// updates GameManager.engLang before refreshing the achievement 12 text and every
    /// AutoTextUpdater in langList.
    /// </summary>
    public void SaveChanges()
    {
        PlayerPrefs.SetFloat("MusicVolume", musicF);
        PlayerPrefs.SetFloat("SfxVolume", sfxF);
        PlayerPrefs.SetInt("MusicMute", music ? 1 : 0);
        PlayerPrefs.SetInt("SfxMute", sfx ? 1 : 0);
        PlayerPrefs.SetInt("English", indo ? 0 : 1);
        ach12Desc.text = indo ? ach12DescIndo : ach12DescEng;
        GameManager.engLang = PlayerPrefs.GetInt("English", 1) == 1;
        foreach (var i in langList)
            i.Start();
    }
}
