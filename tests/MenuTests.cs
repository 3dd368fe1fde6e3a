/*
 * Checks the main menu through the example's commands. Continue depends on a saved day count, and
 * achievements and labels follow the save. New Game confirms first and resets only progress.
 * Settings act at once but persist only on Save. How To Play and Quit are checked as well.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void ContinueNeedsASave_AchievementsShowTheirTitleWhenUnlocked_LabelsInTheSavedLanguage()
    {
        Start();
        // With an empty save there is no day count, and Continue is disabled.
        Assert.Contains("Continue: button (cannot be clicked)", Look());
        Assert.Contains("ContinueLabel: Continue", Look());

        Start("DaysCount=2", "AchievementCode3=1", "English=0");
        string screen = Do("click Achievements") + Look();
        Assert.Contains("Continue: button\n", screen);
        // Unlocked achievement 3 shows its title and the Unlocked icon; locked 4 shows ??? and the
        // Locked icon. Both are in the saved language.
        Assert.Contains("Achievement3: Pencapaian 3\nAchievement4: ???", screen);
        Assert.Contains("AchievementIcon3: image Unlocked 3\nAchievementIcon4: image Locked 4", screen);
        Assert.Contains("ContinueLabel: Lanjutkan", screen);
        Assert.Contains("Indonesian: toggle on", Do("click BackFromAchievements", "click Settings") + Look());
    }

    [Fact]
    public void NewGameAsksFirst_KeepsSettingsAndAchievements_UnlocksAchievement12Once()
    {
        Start("DaysCount=4", "Money=20", "MusicVolume=0.4", "AchievementCode5=1");
        Do("click NewGame");
        Assert.Contains("NewGameYes: button", Look());
        Do("click NewGameNo");
        Assert.DoesNotContain("NewGameYes", Look());

        Do("click NewGame", "click NewGameYes");
        // Yes clears DaysCount but keeps the settings and earlier achievements, and unlocks
        // achievement 12. Its screen leads to Home with 300 coins on day 0.
        Assert.Contains("Achievement12Text: You started over.", Look());
        Assert.Equal(-1, PlayerPrefs.GetInt("DaysCount", -1));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchievementCode5"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchievementCode12"));

        string home = Do("click Achievement12Play", "wait 1.5") + Look();
        Assert.Contains("scene 1", home);
        Assert.Contains("Coins: 300\nDays: 0 day passed", home);

        // With achievement 12 already earned, Yes goes straight to Home.
        Start("DaysCount=4", "AchievementCode12=1");
        Do("click NewGame", "click NewGameYes");
        Assert.Contains("scene 1", Look());
        Assert.Equal(-1, PlayerPrefs.GetInt("DaysCount", -1));
    }

    [Fact]
    public void SettingsActOnMusicAndClicks_SaveKeepsThem_CancelBringsBackTheSavedOnes()
    {
        Start();
        Do("click Settings", "slide MusicVolume 2", "click Music", "click Indonesian");
        // The music slider runs to 5 and its value over 5 is the volume, so 2 gives 0.4. The Music
        // toggle mutes, and clicking Indonesian turns English off.
        Assert.Contains("sound MenuMusic volume 0.4 muted", Look());
        Assert.Contains("English: toggle off", Look());
        Do("click Save");
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicMute"));
        Assert.Equal(0, PlayerPrefs.GetInt("English"));
        Assert.Contains("ContinueLabel: Lanjutkan", Look());

        Do("click Settings", "slide SfxVolume 1", "slide MusicVolume 5", "click Sfx", "click English");
        Assert.Contains("sound MenuMusic volume 1 muted", Look());
        // Cancel drops the unsaved changes: music goes back to 0.4 and muted, Sfx to 5/5 and
        // English to off.
        Do("click Cancel");
        string screen = Do("click Settings") + Look();
        Assert.Contains("sound MenuMusic volume 0.4 muted", screen);
        Assert.Contains("sound Click volume 1\n", screen);
        Assert.Contains("SfxVolume: slider 5/5\n", screen);
        Assert.Contains("Sfx: toggle on\nMusicVolume: slider 2/5", screen);
        Assert.Contains("English: toggle off", screen);

        Assert.Equal("usage: slide NAME VALUE\n", Do("slide SfxVolume"));
        Do("slide SfxVolume 1");
        // Saving Sfx at 1 plays the Click at 0.2, one fifth.
        Assert.Contains("sound Click volume 0.2\n", Do("click Save") + Look());
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("SfxVolume"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
    }

    [Fact]
    public void HowToPlayIsInTheSavedLanguage_QuitEndsTheProgram()
    {
        Start("English=0");
        Assert.Contains("HowToPlayImage: image HowToPlayIndonesian", Do("click HowToPlay") + Look());
        Start();
        Assert.Contains("HowToPlayImage: image HowToPlayEnglish", Do("click HowToPlay") + Look());
        Do("click BackFromHowToPlay");
        Assert.False(Engine.Quitting);
        // Quit only sets Engine.Quitting, which the example's input loop and Game.Run both check.
        Do("click Quit");
        Assert.True(Engine.Quitting);
    }
}
