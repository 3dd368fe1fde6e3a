/*
 * Shows the end-of-run screen and grants achievements. Over freezes time, picks the ending text by
 * reason and language, and sets achievementThisRun flags from run state such as bumped, broke,
 * checkedUp and the final status. It then writes the final stats and queues one hidden panel clone
 * for each achievement earned this run that PlayerPrefs has not yet recorded. Next moves from the
 * ending text to the score panel. Each End call then reveals the next queued panel until none
 * remain. At that point progress is deleted and the game returns to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
 * Handling Game Over Screen
 */

public class GameOverScreen : MonoBehaviour
{
    //Reasons of GameOver
    public enum GameOver
    {
        ZeroHP = 0,
        TotalFatigue = 1,
        LongerQuarantine = 2,
        BackToNormal = 3
    }

    #region Variables

    //Endings
    [TextArea(5, 10)] public string zeroHPIndo;
    [TextArea(5, 10)] public string zeroHPEng;
    [TextArea(5, 10)] public string TotalFatigueIndo;
    [TextArea(5, 10)] public string TotalFatigueEng;
    [TextArea(5, 10)] public string LongerQIndo;
    [TextArea(5, 10)] public string LongerQEng;
    [TextArea(5, 10)] public string BackToNormalIndo;
    [TextArea(5, 10)] public string BackToNormalEng;

    //Achievements
    public string[] achievementTitleIndo = new string[12];
    public string[] achievementTitleEnglish = new string[12];
    [TextArea(3, 10)] public string[] achievementDescriptionIndo = new string[12];
    [TextArea(3, 10)] public string[] achievementDescriptionEnglish = new string[12];

    //HUD
    public Text gameOverTxt, score, hp, imm, ftg, hyg, stt, achTitle, achDesc;
    
    //Game Objects
    public GameObject overPanel, scorePanel, achievementPanel;

    //Achievements queue
    private Queue<GameObject> achievementPanels;

    //Total achievements achieved this game
    private int total;

    #endregion Variables

    #region Methods

    //Display proper ending and compute achievements if ended normally based on reasons, probably cleaner with array but whatever.
    public void Over(GameOver reason)
    {
        // Setting time scale to 0 and pause to true freezes physics, the stat drain coroutines and
        // any new pause request.
        Time.timeScale = 0;
        GameManager.pause = true;
        gameObject.SetActive(true);
        switch (reason)
        {
            case GameOver.ZeroHP:
                // Both death endings (zero HP and total fatigue) set achievement 7 and grant
                // nothing based on status.
                GameManager.instance.achievementThisRun[7] = true;
                gameOverTxt.text = GameManager.engLang ? zeroHPEng : zeroHPIndo;
                break;
            case GameOver.TotalFatigue:
                GameManager.instance.achievementThisRun[7] = true;
                gameOverTxt.text = GameManager.engLang ? TotalFatigueEng : TotalFatigueIndo;
                break;
            case GameOver.LongerQuarantine:
                gameOverTxt.text = GameManager.engLang ? LongerQEng : LongerQIndo;
                // Both surviving endings check the same flags. Never being bumped sets 9, and
                // never dropping below 100 money sets 11.
                if (!GameManager.bumped) GameManager.instance.achievementThisRun[9] = true;
                if (!GameManager.broke) GameManager.instance.achievementThisRun[11] = true;
                switch (GameManager.instance.status)
                {
                    case GameManager.Status.Healthy:
                        // Healthy and Contaminated count alike here. Both set 4, and also set 8 if
                        // no checkup was bought.
                        if (!GameManager.checkedUp) GameManager.instance.achievementThisRun[8] = true;
                        GameManager.instance.achievementThisRun[4] = true;
                        break;
                    case GameManager.Status.Contaminated:
                        if (!GameManager.checkedUp) GameManager.instance.achievementThisRun[8] = true;
                        GameManager.instance.achievementThisRun[4] = true;
                        break;
                    case GameManager.Status.Infected:
                        GameManager.instance.achievementThisRun[5] = true;
                        break;
                    case GameManager.Status.Immune:
                        GameManager.instance.achievementThisRun[6] = true;
                        break;
                }
                break;
            case GameOver.BackToNormal:
                gameOverTxt.text = GameManager.engLang ? BackToNormalEng : BackToNormalIndo;
                if (!GameManager.bumped) GameManager.instance.achievementThisRun[9] = true;
                if (!GameManager.broke) GameManager.instance.achievementThisRun[11] = true;
                switch (GameManager.instance.status)
                {
                    // This switch mirrors the one above but uses codes 1, 2 and 3 in place of 4, 5
                    // and 6.
                    case GameManager.Status.Healthy:
                        if (!GameManager.checkedUp) GameManager.instance.achievementThisRun[8] = true;
                        GameManager.instance.achievementThisRun[1] = true;
                        break;
                    case GameManager.Status.Contaminated:
                        if (!GameManager.checkedUp) GameManager.instance.achievementThisRun[8] = true;
                        GameManager.instance.achievementThisRun[1] = true;
                        break;
                    case GameManager.Status.Infected:
                        GameManager.instance.achievementThisRun[2] = true;
                        break;
                    case GameManager.Status.Immune:
                        GameManager.instance.achievementThisRun[3] = true;
                        break;
                }
                break;
        }

        // These values are read after the achievement flags are set, so the score shows the final
        // points.
        score.text = "Score: " + GameManager.points;
        hp.text = "HP: " + GameManager.instance.GetHP();
        imm.text = "Immunity: " + GameManager.instance.GetImmunity();
        ftg.text = "Fatigue: " + GameManager.instance.GetFatigue();
        hyg.text = "Hygiene: " + GameManager.instance.GetHygiene();
        // The mapping matches UpdateStatus, so a Contaminated player still shows Negative.
        switch (GameManager.instance.status)
        {
            case GameManager.Status.Healthy:
                stt.text = "Status: Negative";
                break;
            case GameManager.Status.Contaminated:
                stt.text = "Status: Negative";
                break;
            case GameManager.Status.Infected:
                stt.text = "Status: Positive";
                break;
            case GameManager.Status.Immune:
                stt.text = "Status: Cured";
                break;
        }

        // The queue and count are rebuilt on every call, so an earlier call's panels are dropped
        // from the queue.
        achievementPanels = new Queue<GameObject>();
        total = 0;
        for(int i = 1; i <= 12; i++)
        {   //Using the playerpref to whether achievement already achieved before or not.
            // An achievement qualifies only if it was earned this run and never before on this
            // device. Each one is recorded permanently as soon as it is queued, so it is only
            // announced once.
            if (PlayerPrefs.GetInt("AchievementCode" + i.ToString(), 0) == 0 && GameManager.instance.achievementThisRun[i])
            {
                if (GameManager.engLang)
                {
                    // The title and description are set just before Instantiate, which copies the
                    // template as it currently is, so this order matters if these Text objects sit
                    // on the template.
                    achTitle.text = achievementTitleEnglish[i - 1];
                    achDesc.text = achievementDescriptionEnglish[i - 1];
                }
                else
                {
                    achTitle.text = achievementTitleIndo[i - 1];
                    achDesc.text = achievementDescriptionIndo[i - 1];
                }
                total += 1;
                // The clone starts hidden under this screen. End activates it when its turn comes.
                GameObject g = Instantiate(achievementPanel, transform);
                g.SetActive(false);
                achievementPanels.Enqueue(g);
                PlayerPrefs.SetInt("AchievementCode" + i.ToString(), 1);
            }
        }
    }

    //Press next to get into the achievement panel
    public void Next()
    {
        // This hides the ending text and shows the stats panel, whose End button starts the
        // achievement sequence.
        overPanel.SetActive(false);
        scorePanel.SetActive(true);
    } 

    //End button pressed from season overview panel to back to title or the panel that holds achievement
    public void End(GameObject panel)
    {
        // With nothing left to show, saved progress is wiped and the game returns to the menu.
        if (total <= 0)
        {
            MainMenuManager.DeleteProgress();
            GameManager.instance.BackToMenu();
        }
        else
        {
            // With total 2, the first End shows panel A and leaves 1. The second shows B and
            // leaves 0. The third takes the branch above and exits.
            total -= 1;
            panel.SetActive(false);
            if (total >= 0) achievementPanels.Dequeue().SetActive(true);
        }
    }

    #endregion Methods
}
