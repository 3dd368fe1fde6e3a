/*
 * Drives the home scene's interactions. Buka methods open a canvas and lock movement through
 * PlayerMovement.canMove, and most Tutup methods close one and give movement back. Action methods
 * spend items from GameManager.instance.itemQuantity and call its HealthHit, FatigueHit,
 * HygieneHit and ImmunityHit. Actions guarded by the static flags or by the mask state first show
 * verificationCanvas and park the action in temp, which Verify runs or drops. Longer actions are
 * coroutines that fade through CurrentSceneManager.transitionScreen while movement is locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeItemManager : MonoBehaviour
{
    /// <summary>
    /// Parameterless shape shared by the actions that can wait for confirmation.
    /// </summary>
    private delegate void Temp();
    public AudioClip laptopCloseSfx, laptopOpenSfx, bedSfx, tvKlikSfx;
    public Sprite lemariBuka, lemariTutup;
    public Sprite laptopBuka, laptopTutup;
    public SpriteRenderer lemari, laptop;
    public GameObject verificationCanvas;
    /// <summary>
    /// Static, so they outlive this component and scene reloads. HasDoneOtherStuff clears the last
    /// three, and only TidurCoroutine clears hadVit.
    /// </summary>
    static bool hadVit, handSanitized, showered, handWashed;
    /// <summary>
    /// Start shows one text from each pair, the Eng text when GameManager.engLang is true.
    /// </summary>
    [TextArea(3, 10)] public string tvBadIndo, tvBadEng;
    [TextArea(3, 10)] public string tvNormalIndo, tvNormalEng;
    [TextArea(3, 10)] public string tvGoodIndo, tvGoodEng;
    public Text tvText;
    /// <summary>
    /// Action awaiting confirmation. Verify(true) runs it once and clears it; Verify(false) leaves
    /// it until the next prompt replaces it.
    /// </summary>
    Temp temp;
    public AudioSource tvStaticSource;

    /// <summary>
    /// Only hides the canvas and leaves canMove false; X restores movement without touching a
    /// canvas.
    /// </summary>
    public void TutupPanel(GameObject canvas)
    {
        canvas.SetActive(false);
    }
    /// <summary>
    /// Clearing canMove makes PlayerMovement.Update skip input and leave rb.velocity untouched, so
    /// StopMoving is called alongside it.
    /// </summary>
    public void BukaPanel(GameObject canvas)
    {
        canvas.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
    }
    /// <summary>
    /// Calls Eat for any code, then for codes 1 to 15 subtracts that recipe's ingredients and
    /// applies its stat changes; other codes change nothing else. Counts drop with no stock check
    /// here, so callers must confirm the ingredients first. For example, code 2 removes one each of
    /// ItemCode14 and ItemCode15, then calls HealthHit(-45) and FatigueHit(-10).
    /// </summary>
    public void MakeFood(int recipeCode)
    {
        GameManager.instance.Eat();
        switch (recipeCode)
        {
            case 1:
                GameManager.instance.itemQuantity["ItemCode17"] -= 2;
                GameManager.instance.HealthHit(-22);
                break;
            case 2:
                GameManager.instance.itemQuantity["ItemCode14"] -= 1;
                GameManager.instance.itemQuantity["ItemCode15"] -= 1;
                GameManager.instance.HealthHit(-45);
                GameManager.instance.FatigueHit(-10);
                break;
            case 3:
                GameManager.instance.itemQuantity["ItemCode8"] -= 2;
                GameManager.instance.HealthHit(-13);
                break;
            case 4:
                GameManager.instance.itemQuantity["ItemCode16"] -= 1;
                GameManager.instance.itemQuantity["ItemCode14"] -= 1;
                GameManager.instance.itemQuantity["ItemCode9"] -= 1;
                GameManager.instance.HealthHit(-55);
                break;
            case 5:
                GameManager.instance.itemQuantity["ItemCode8"] -= 2;
                GameManager.instance.itemQuantity["ItemCode5"] -= 1;
                GameManager.instance.itemQuantity["ItemCode13"] -= 1;
                GameManager.instance.HealthHit(-18);
                break;
            case 6:
                GameManager.instance.itemQuantity["ItemCode12"] -= 1;
                GameManager.instance.itemQuantity["ItemCode2"] -= 1;
                GameManager.instance.HealthHit(-25);
                GameManager.instance.HygieneHit(5);
                break;
            case 7:
                GameManager.instance.itemQuantity["ItemCode12"] -= 1;
                GameManager.instance.HealthHit(-20);
                GameManager.instance.FatigueHit(-5);
                break;
            case 8:
                GameManager.instance.itemQuantity["ItemCode9"] -= 1;
                GameManager.instance.itemQuantity["ItemCode8"] -= 1;
                GameManager.instance.HealthHit(-18);
                break;
            case 9:
                GameManager.instance.itemQuantity["ItemCode11"] -= 1;
                GameManager.instance.itemQuantity["ItemCode5"] -= 1;
                GameManager.instance.itemQuantity["ItemCode13"] -= 1;
                GameManager.instance.HealthHit(-15);
                GameManager.instance.HygieneHit(5);
                break;
            case 10:
                GameManager.instance.itemQuantity["ItemCode5"] -= 1;
                GameManager.instance.itemQuantity["ItemCode8"] -= 1;
                GameManager.instance.itemQuantity["ItemCode4"] -= 1;
                GameManager.instance.HealthHit(-20);
                break;
            case 11:
                GameManager.instance.itemQuantity["ItemCode4"] -= 1;
                GameManager.instance.HealthHit(-7);
                break;
            case 12:
                GameManager.instance.itemQuantity["ItemCode11"] -= 2;
                GameManager.instance.itemQuantity["ItemCode8"] -= 1;
                GameManager.instance.itemQuantity["ItemCode5"] -= 1;
                GameManager.instance.HealthHit(-25);
                break;
            case 13:
                GameManager.instance.itemQuantity["ItemCode1"] -= 1;
                GameManager.instance.HealthHit(-30);
                GameManager.instance.FatigueHit(-5);
                break;
            case 14:
                GameManager.instance.itemQuantity["ItemCode3"] -= 1;
                GameManager.instance.HealthHit(-13);
                GameManager.instance.ImmunityHit(5);
                GameManager.instance.FatigueHit(-5);
                break;
            case 15:
                GameManager.instance.itemQuantity["ItemCode18"] -= 1;
                GameManager.instance.itemQuantity["ItemCode9"] -= 1;
                GameManager.instance.itemQuantity["ItemCode8"] -= 1;
                GameManager.instance.HealthHit(-25);
                break;
        }
    }
    public void BukaDapur(GameObject canvas)
    {
        canvas.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
    }
    /// <summary>
    /// Same as TutupPanel, but it also gives movement back.
    /// </summary>
    public void TutupDapur(GameObject canvas)
    {
        canvas.SetActive(false);
        PlayerMovement.canMove = true;
    }
    public void X()
    {
        PlayerMovement.canMove = true;
    }
    /// <summary>
    /// i is 1 for Showering and 2 for HandWashing; other values do nothing. A repeat since the last
    /// reset goes through verificationCanvas and Verify(true) and earns no points. A first run
    /// starts at once and adds 15 or 12 points while the matching GameManager flag is false.
    /// </summary>
    public void Shower(int i)
    {
        switch (i)
        {
            case 1:
                if (showered)
                {
                    temp = Showering;
                    verificationCanvas.SetActive(true);
                }
                else
                {
                    Showering();
                    if (!GameManager._S)
                    {
                        GameManager._S = true;
                        GameManager.points += 15;
                    }
                }
                break;
            case 2:
                if (handWashed)
                {

                    temp = HandWashing;
                    verificationCanvas.SetActive(true);
                }
                else
                {
                    HandWashing();
                    if (!GameManager._CT)
                    {
                        GameManager._CT = true;
                        GameManager.points += 12;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Parameterless wrappers, so each wash fits Temp and can be stored in temp.
    /// </summary>
    void Showering()
    {
        StartCoroutine(Cucicuci(1));
    }
    void HandWashing()
    {
        StartCoroutine(Cucicuci(2));
    }
    /// <summary>
    /// Fades out, applies the wash while the screen is black, then fades back in. It waits 1.25 s
    /// per fade and keeps movement locked until the end.
    /// </summary>
    IEnumerator Cucicuci(int i)
    {
        yield return null;
        PlayerMovement.canMove = false;
        CurrentSceneManager.transitionScreen.Play("Black_in");
        yield return new WaitForSeconds(1.25f);
        StartCoroutine(GameManager.instance.SetDirection(GameManager.Facing.Front));
        // Every wash, repeat or not, turns Contaminated back into Healthy.
        if (GameManager.instance.status == GameManager.Status.Contaminated)
        {
            GameManager.instance.status = GameManager.Status.Healthy;
        }
        switch (i)
        {
            case 1:
                // Hygiene and fatigue change only on the first shower since the reset, while
                // HealthHit runs each time. A confirmed repeat therefore gives only HealthHit(10).
                if (!showered)
                {
                    showered = true;
                    GameManager.instance.HygieneHit(-20);
                    GameManager.instance.FatigueHit(5);
                }
                GameManager.instance.HealthHit(10);
                break;
            case 2:
                if (!handWashed)
                {
                    GameManager.instance.HygieneHit(-7);
                    handWashed = true;
                }
                GameManager.instance.HealthHit(5);
                break;
        }
        CurrentSceneManager.transitionScreen.Play("Black_out");
        yield return new WaitForSeconds(1.25f);
        PlayerMovement.canMove = true;
    }
    /// <summary>
    /// Shows the open sprite; TutupLemari and Verify(false) put the closed one back.
    /// </summary>
    public void BukaLemari(GameObject canvas)
    {
        lemari.sprite = lemariBuka;
        canvas.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
    }
    /// <summary>
    /// Asks for confirmation when a mask is already worn. Otherwise it wears one at once and adds
    /// 10 points while GameManager._M is false.
    /// </summary>
    public void Masker()
    {
        if (PlayerMovement.IsMasked())
        {
            temp = WearMask;
            verificationCanvas.SetActive(true);
        }
        else
        {
            WearMask();
            if (!GameManager._M)
            {
                GameManager._M = true;
                GameManager.points += 10;
            }
        }
    }
    /// <summary>
    /// Spends one ItemCode6 on every call, confirmed repeats included. ChangeToMasked sets the
    /// static flag that IsMasked reads, so the mask state persists.
    /// </summary>
    void WearMask()
    {
        GameManager.instance.itemQuantity["ItemCode6"]--;
        PlayerMovement.instance.ChangeToMasked();
        GameManager.instance.FatigueHit(-1);
        GameManager.instance.HealthHit(1);
    }
    /// <summary>
    /// Needs confirmation once hadVit is set, which lasts until TidurCoroutine clears it.
    /// </summary>
    public void Vitamin()
    {

        if (hadVit)
        {
            temp = TakeVit;
            verificationCanvas.SetActive(true);
        }
        else
        {
            TakeVit();
        }
    }
    /// <summary>
    /// Spends ItemCode7 each time, but points and ImmunityHit(-20) apply only while hadVit is
    /// false. A confirmed repeat only uses up the item.
    /// </summary>
    void TakeVit()
    {
        GameManager.instance.itemQuantity["ItemCode7"]--;
        if (!hadVit)
        {
            hadVit = true;
            if (!GameManager._V)
            {
                GameManager._V = true;
                GameManager.points += 10;
            }
            GameManager.instance.ImmunityHit(-20);
        }
    }
    /// <summary>
    /// Hides the given canvas in both branches, so on a repeat the panel is gone while
    /// verificationCanvas waits.
    /// </summary>
    public void HandSanitizer(GameObject canvas)
    {
        if (handSanitized)
        {
            temp = HandSanitizing;
            verificationCanvas.SetActive(true);
        }
        else
        {
            HandSanitizing();
        }
        canvas.SetActive(false);
    }
    /// <summary>
    /// Unlike the washes, Contaminated is cleared only on the first use since the reset; later uses
    /// spend ItemCode10 and do nothing else.
    /// </summary>
    void HandSanitizing()
    {
        GameManager.instance.itemQuantity["ItemCode10"]--;
        if (!handSanitized)
        {
            if (GameManager.instance.status == GameManager.Status.Contaminated)
            {
                GameManager.instance.status = GameManager.Status.Healthy;
            }
            if (!GameManager._HS)
            {
                GameManager._HS = true;
                GameManager.points += 10;
            }
            GameManager.instance.HygieneHit(-10);
            handSanitized = true;
        }
        // Passing null makes TutupLemari restore movement and the closed sprite without hiding a
        // canvas.
        TutupLemari(null);
    }
    public void TutupLemari(GameObject canvas)
    {
        PlayerMovement.canMove = true;
        if (canvas != null)
            canvas.SetActive(false);
        lemari.sprite = lemariTutup;
    }

    public void BukaLaptop(GameObject canvas)
    {
        laptop.sprite = laptopBuka;
        GameManager.instance.PlaySfx(laptopOpenSfx);
        canvas.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
    }
    public void Kerja()
    {
        StartCoroutine(KerjaKerja());
    }
    /// <summary>
    /// Uses the same fade pattern as Cucicuci. While the screen is dark it applies HealthHit(40),
    /// IncreaseMoney(100) and FatigueHit(-20), and HasDoneOtherStuff lets washing and sanitizing
    /// run again without confirmation.
    /// </summary>
    IEnumerator KerjaKerja()
    {
        yield return null;
        PlayerMovement.canMove = false;
        CurrentSceneManager.transitionScreen.Play("Black_in");
        yield return new WaitForSeconds(1.25f);
        GameManager.instance.HealthHit(40);
        GameManager.instance.IncreaseMoney(100);
        GameManager.instance.FatigueHit(-20);
        HasDoneOtherStuff();
        CurrentSceneManager.transitionScreen.Play("Black_out");
        yield return new WaitForSeconds(1.25f);
        PlayerMovement.canMove = true;
    }
    public void TutupLaptop(GameObject canvas)
    {
        GameManager.instance.PlaySfx(laptopCloseSfx);
        PlayerMovement.canMove = true;
        canvas.SetActive(false);
        laptop.sprite = laptopTutup;
    }

    public void Tidur()
    {
        StartCoroutine(TidurCoroutine());
    }
    /// <summary>
    /// Unlike the other fades, it does not clear canMove at the start. After Sleep it resets all
    /// four flags, hadVit included, and reruns Start so the TV text uses the values Sleep left.
    /// </summary>
    public IEnumerator TidurCoroutine()
    {
        CurrentSceneManager.transitionScreen.Play("Black_in");
        yield return new WaitForSeconds(1.25f);
        GameManager.instance.PlaySfx(bedSfx);
        StartCoroutine(GameManager.instance.SetDirection(GameManager.Facing.Front));
        GameManager.instance.Sleep();
        HasDoneOtherStuff();
        hadVit = false;
        CurrentSceneManager.transitionScreen.Play("Black_out");
        yield return new WaitForSeconds(1.25f);
        PlayerMovement.canMove = true;
        Start();
    }
    /// <summary>
    /// Returning when the canvas is already active keeps a second press from restarting the click
    /// and the static.
    /// </summary>
    public void BukaTV(GameObject canvas)
    {
        if (canvas.activeInHierarchy)
            return;
        canvas.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
        StartCoroutine(TV());
    }
    IEnumerator TV()
    {
        GameManager.instance.PlaySfx(tvKlikSfx);
        // Copies the stored SFX mute and volume, the same PlayerPrefs keys MainMenuManager saves,
        // onto the static source before it plays 0.25 s later.
        tvStaticSource.mute = PlayerPrefs.GetInt("SfxMute", 0) == 1;
        tvStaticSource.volume = PlayerPrefs.GetFloat("SfxVolume", 1);
        yield return new WaitForSeconds(0.25f);
        tvStaticSource.Play();
    }
    public void TutupTV(GameObject canvas)
    {
        tvStaticSource.Stop();
        canvas.SetActive(false);
        PlayerMovement.canMove = true;
        GameManager.instance.PlaySfx(tvKlikSfx);
    }
    /// <summary>
    /// Clears the flags for washing and sanitizing but leaves hadVit set; being static, it needs no
    /// instance.
    /// </summary>
    public static void HasDoneOtherStuff()
    {
        handWashed = false;
        handSanitized = false;
        showered = false;
    }
    /// <summary>
    /// Yes runs the stored action; no restores movement and the closed lemari sprite.
    /// verificationCanvas is hidden either way.
    /// </summary>
    public void Verify(bool yes)
    {
        if (yes)
        {
            temp?.Invoke();
            temp = null;
        }
        else
        {
            PlayerMovement.canMove = true;
            lemari.sprite = lemariTutup;
        }
        verificationCanvas.SetActive(false);
    }
    /// <summary>
    /// Runs on load and again after TidurCoroutine. On day 2 the limit is 132: points up to 132
    /// show the bad text, 133 to 198 the normal one, and 199 or more the good one.
    /// </summary>
    private void Start()
    {
        if (GameManager.points <= GameManager.instance.GetCurrentDay() * 66)
            tvText.text = GameManager.engLang ? tvBadEng : tvBadIndo;
        else if (GameManager.points >= (GameManager.instance.GetCurrentDay() * 66) + 67)
            tvText.text = GameManager.engLang ? tvGoodEng : tvGoodIndo;
        else
            tvText.text = GameManager.engLang ? tvNormalEng : tvNormalIndo;
    }
}
