/*
 * Checks the game's endings in two cases: sleeping on day 14 with 2000 points, and collapsing from
 * fatigue. After each it checks the score panel, the queue of newly earned achievements and the
 * return to a menu whose saved progress is gone.
 */
using UnityEngine;
using Xunit;
using static Play;

public class EndingTests
{
    [Fact]
    public void BackToNormal_ScorePanel_NewAchievementsOneByOne_EndClearsTheProgress()
    {
        // Points 2000 gives the back-to-normal ending, while HomeTests sees another ending on the
        // same day with no Points saved. Achievement 9 is already in the save, so only new ones
        // should queue.
        Continue("DaysCount=14", "Points=2000", "AchievementCode9=1");
        Use("Bed");
        Assert.Contains("Ending: Life is back to normal.\nNext: button", Look());
        Do("click Next");
        Assert.Contains("Score: Score: 2040\nFinalHealth: HP: 90\nFinalImmunity: Immunity: 100\nFinalFatigue: Fatigue: 5\nFinalHygiene: Hygiene: 90\nFinalStatus: Status: Negative\nEnd: button", Look());
        Assert.DoesNotContain("Ending", Look());

        Do("click End");
        Assert.Contains("AchievementTitle: Achievement 1\nAchievementText: You earned achievement 1\nAchievementEnd: button", Look());
        Assert.DoesNotContain("Score", Look());
        // Achievements 1, 8 and 11 appear one per click of AchievementEnd, and 9 is not shown
        // again.
        Assert.Contains("AchievementTitle: Achievement 8\n", Do("click AchievementEnd") + Look());
        Assert.DoesNotContain("Achievement 1\n", Look());
        Assert.Contains("AchievementTitle: Achievement 11\n", Do("click AchievementEnd") + Look());
        Do("click AchievementEnd", "click Achievements");
        string menu = Look();
        Assert.Contains("scene 0\nContinue: button (cannot be clicked)", menu);
        Assert.Contains("Achievement1: Achievement 1\nAchievement2: ???", menu);
        Assert.Contains("Achievement8: Achievement 8\nAchievement9: Achievement 9\nAchievement10: ???\nAchievement11: Achievement 11\nAchievement12: ???", menu);
        Assert.Equal(-1, PlayerPrefs.GetInt("Points", -1));
    }

    [Fact]
    public void TotalFatigueEndsTheGame_WithNoNewAchievementEndGoesStraightToTheMenu()
    {
        Continue("Fatigue=90", "AchievementCode7=1", "English=0");
        Use("Laptop");
        Do("click Work", "wait 3");
        Assert.Contains("Ending: Kamu pingsan karena kelelahan.", Look());
        Do("click Next", "click End");
        Assert.Contains("scene 0", Look());
        Assert.Equal(-1, PlayerPrefs.GetInt("DaysCount", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("English", 1));
    }
}
