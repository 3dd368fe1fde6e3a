/*
 * Plays a saved game in Home through the example's commands and checks what Look prints: the stats
 * read from the save, walking, pausing, and each spot's action with its effect on stats, items,
 * points and the save. Most tests open Home with Continue, which writes a save, opens it and waits
 * out the transition. They use a spot with Use, which touches it, presses E, leaves and waits
 * three seconds.
 */
using UnityEngine;
using Xunit;
using static Play;

public class HomeTests
{
    [Fact]
    public void ContinueOpensHomeWithTheSavedGame()
    {
        // The sliders, status, coins and day count must match the save exactly, e.g. Health=70
        // reads "slider 70/100".
        Continue("DaysCount=3", "Health=70", "Immunity=60", "Fatigue=30", "Hygiene=50", "Money=120", "DisplayedStatus=Positive");
        string screen = Look();
        Assert.Contains("scene 1\nHealth: slider 70/100\nImmunity: slider 60/100\nFatigue: slider 30/100\nHygiene: slider 50/100", screen);
        Assert.Contains("Status: Status: Positive\nCoins: 120\nDays: 3 days passed", screen);
        Assert.Contains("sound HomeMusic volume 1", screen);
    }

    [Fact]
    public void TheAxesMoveThePlayerOnceTheTransitionIsOver()
    {
        Start();
        // Right after New Game the axes do nothing for half a second. After the transition, one
        // second at X=1 moves the player 10 units, so half a second at Y=-1 ends at 10, -5.
        Do("click NewGame", "walk 1 0 0.5");
        Assert.Contains("Player: sprite Player at 0, 0\n", Look());
        Do("wait 1", "walk 1 0 1");
        Assert.Contains("Player: sprite Player at 10, 0\n", Look());
        Do("walk 0 -1 0.5");
        Assert.Contains("Player: sprite Player at 10, -5\n", Look());
        // Commands without their numbers reply with their usage and do nothing; Do joins the three
        // replies.
        Assert.Equal("usage: walk X Y SECONDS\nusage: wait SECONDS\nusage: key E|Escape\n", Do("walk 0 -1", "wait", "key"));
    }

    [Fact]
    public void EscapePausesTheGame_ResumeGoesOn_MenuGoesBack()
    {
        Continue();
        Use("Door");
        Do("key Escape");
        string paused = Look();
        Assert.Contains("Paused: Paused / Jeda", paused);
        // While paused, ten seconds change nothing on screen; after Resume the same wait must
        // change it.
        Do("wait 10");
        Assert.Equal(paused, Look());
        Do("click Resume", "wait 10");
        Assert.DoesNotContain("Paused", Look());
        Assert.NotEqual(paused.Replace("Paused: Paused / Jeda\n", ""), Look());

        Do("key Escape", "click Menu");
        Assert.Contains("scene 0", Look());
        // Leaving through the pause menu must restore the normal time scale.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KitchenCooksARecipeOnlyWithItsIngredients()
    {
        Continue("ItemCode17=2", "ItemCode18=1", "Health=50", "Status=1");
        Do("touch Kitchen", "key E");
        string kitchen = Look();
        // Recipe1 needs two Food17 and has them. Recipe15 lacks Food9, so its button is disabled
        // and a click is refused.
        Assert.Contains("Recipe1: button\nRecipe1Item17: Food17 2/2", kitchen);
        Assert.Contains("Recipe15: button (cannot be clicked)\nRecipe15Item18: Food18 1/1\nRecipe15Item9: Food9 0/1", kitchen);
        Assert.Equal("Recipe15 cannot be clicked\n", Do("click Recipe15"));

        Do("click Recipe1");
        // Cooking raises Health from 50 to 72, uses both Food17 and leaves the status Infected.
        // Reopened, Recipe1 shows 0/2 and is disabled.
        Assert.Contains("Health: slider 72/100", Look());
        Assert.Equal(0, Item(17));
        Assert.Equal(GameManager.Status.Infected, GameManager.instance.status);
        Assert.Contains("Recipe1: button (cannot be clicked)\nRecipe1Item17: Food17 0/2", Do("key E") + Look());
    }

    [Fact]
    public void BathroomCleans_AndAsksFirstTheSecondTime()
    {
        Continue("Hygiene=90", "Status=1");
        Use("Bathroom");
        // A shower brings Hygiene from 90 to 100, sets Healthy and earns 15 points.
        Do("click Shower", "wait 3");
        Assert.Contains("Hygiene: slider 100/100", Look());
        Assert.Equal(GameManager.Status.Healthy, GameManager.instance.status);
        Assert.Equal(15, GameManager.points);

        Use("Bathroom");
        // The second shower asks Again; No closes it and earns nothing more.
        Do("click Shower");
        Assert.Contains("Again: Again? / Lagi?", Look());
        Do("click No");
        Assert.DoesNotContain("Again", Look());
        Assert.Equal(15, GameManager.points);

        Continue("Hygiene=50", "Status=1");
        Use("Bathroom");
        Do("click WashHands", "wait 3");
        // Washing hands brings Hygiene from 50 to 57 and earns 12 points.
        Assert.Contains("Hygiene: slider 57/100", Look());
        Assert.Equal(12, GameManager.points);
        Assert.Equal(GameManager.Status.Healthy, GameManager.instance.status);
    }

    [Fact]
    public void WardrobeMaskVitaminAndSanitizer_AskFirstTheSecondTime()
    {
        Continue("ItemCode6=2", "ItemCode7=2", "ItemCode10=1", "Immunity=50", "Hygiene=50", "Status=1");
        Use("Wardrobe");
        Assert.Contains("Wardrobe: sprite WardrobeOpen", Look());
        Assert.Contains("Mask: button\nMaskCount: Mask 2/1", Look());
        // A mask uses one item and switches the player's animator to Masked. A second mask asks
        // first, and Yes uses the other one.
        Do("click Mask");
        Assert.Equal(1, Item(6));
        Assert.Equal("Masked", PlayerMovement.instance.GetComponent<Animator>().runtimeAnimatorController.name);
        Do("touch Wardrobe", "key E", "click Mask");
        Assert.Contains("Again: Again? / Lagi?", Look());
        Do("click Yes");
        Assert.Equal(0, Item(6));

        Do("key E", "click Vitamin");
        Assert.Contains("Immunity: slider 70/100", Look());
        // A confirmed second vitamin uses up the item but leaves Immunity at 70.
        Do("key E", "click Vitamin", "click Yes");
        Assert.Equal(0, Item(7));
        Assert.Contains("Immunity: slider 70/100", Look());

        Do("key E");
        Assert.Contains("Sanitizer: button\nSanitizerCount: Sanitizer 1/1", Look());
        // Sanitizer brings Hygiene from 50 to 60 and closes the wardrobe; with none left, its
        // button is disabled.
        Do("click Sanitizer");
        Assert.Contains("Hygiene: slider 60/100", Look());
        Assert.Equal(GameManager.Status.Healthy, GameManager.instance.status);
        Assert.Contains("Wardrobe: sprite WardrobeClosed", Look());
        Assert.Contains("Sanitizer: button (cannot be clicked)", Do("key E") + Look());
    }

    [Fact]
    public void WorkOnTheLaptopEarnsAndTires()
    {
        Continue("Money=300");
        Use("Laptop");
        Do("click Work", "wait 3");
        // Work pays 100 coins, from 300 to 400, and shows Fatigue 20 and Health 60.
        Assert.Contains("Fatigue: slider 20/100\nHygiene: slider 100/100\nStatus: Status: Unknown\nCoins: 400", Look());
        Assert.Contains("Health: slider 60/100", Look());
    }

    [Fact]
    public void SleepStartsTheNextDayAndSaves_Day15EndsTheGame()
    {
        Continue("DaysCount=3", "ItemCode18=2", "ItemCode9=1", "ItemCode8=1", "Fatigue=50", "Health=80", "Points=7");
        Use("Kitchen");
        Do("click Recipe15");
        Use("Bed");
        string screen = Look();
        // Sleeping after Recipe15 starts day 4 with these stats, and the day and 69 points are
        // written to the save.
        Assert.Contains("Health: slider 88/100\nImmunity: slider 100/100\nFatigue: slider 30/100\nHygiene: slider 90/100", screen);
        Assert.Contains("Days: 4 days passed", screen);
        Assert.Equal(4, PlayerPrefs.GetInt("DaysCount"));
        Assert.Equal(69, PlayerPrefs.GetInt("Points"));

        // Coming back through the menu reloads the save, in which one Food18 is left after
        // cooking.
        Do("key Escape", "click Menu", "click Continue", "wait 1.5", "touch Kitchen", "key E");
        Assert.Contains("Recipe15Item18: Food18 1/1", Look());

        Continue("DaysCount=14");
        Use("Bed");
        // Sleeping on day 14 with no Points saved gives the quarantine-goes-on ending.
        Assert.Contains("Ending: The quarantine goes on.", Look());
    }

    [Fact]
    public void TVNewsGoByPointsAndDay_WithStatic()
    {
        Continue("DaysCount=2", "Points=100");
        Use("TV");
        // On day 2 the news line follows the points: 100 and 150 give different English lines, and
        // 200 with English=0 gives the Indonesian one. The static sound stops with CloseTV.
        Assert.Contains("News: News: cases are rising fast.\n", Look());
        Assert.Contains("sound TVStatic volume 1", Look());
        Do("click CloseTV");
        Assert.DoesNotContain("TVStatic", Look());

        Continue("DaysCount=2", "Points=200", "English=0");
        Use("TV");
        Assert.Contains("News: Berita: kasus menurun.\n", Look());
        Continue("DaysCount=2", "Points=150");
        Use("TV");
        Assert.Contains("News: News: cases hold steady.\n", Look());
    }
}
