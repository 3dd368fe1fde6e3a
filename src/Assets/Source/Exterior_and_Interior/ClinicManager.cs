/*
 * Runs the paid clinic checkup. CheckUp opens a confirmation canvas and freezes the player, and
 * the Yes button is only clickable with at least 100 money. CheckUpYes starts a coroutine that
 * swaps the player for a separate animated object, fades to black, charges 100 and reveals the
 * status text. It then puts the player back at a fixed exit point and fades in before movement is
 * allowed again. X closes the canvas without any charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * Manager for the clinic.
 * Holds some methods regarding clinic stuffs.
 */
 
public class ClinicManager : MonoBehaviour
{
    #region Variables

    public AudioClip termometer;
    public Animator playerAnim;
    public GameObject canvasCheckUp;
    public Button yes;
    public Transform position;

    #endregion Variables

    #region Methods

    //Ask for a checkup.
    public void CheckUp()
    {
        // The money check happens when the canvas opens, so the button state reflects the balance
        // at that moment.
        yes.interactable = GameManager.instance.GetCurrentMoney() >= 100;
        canvasCheckUp.SetActive(true);
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
    }

    //Interactable 'Yes' button is being pressed.
    public void CheckUpYes()
    {
        StartCoroutine(CheckingUp());
    }

    //low-level checkup process.
    private IEnumerator CheckingUp()
    {
        // Setting this flag stops GameOverScreen from granting achievement 8 at the end of the
        // run.
        GameManager.checkedUp = true;
        canvasCheckUp.SetActive(false);
        // The animated object is hidden, moved onto the player and shown again a frame later, so
        // it never appears at its old position.
        playerAnim.gameObject.SetActive(false);
        playerAnim.transform.position = PlayerMovement.instance.transform.position;
        yield return null;
        playerAnim.gameObject.SetActive(true);
        PlayerMovement.instance.gameObject.SetActive(false);
        playerAnim.enabled = true;
        playerAnim.SetBool("Masked", PlayerMovement.IsMasked());
        // The five seconds give the checkup animation time to play before the screen fades to
        // black.
        yield return new WaitForSeconds(5f);
        CurrentSceneManager.transitionScreen.Play("Black_in");
        yield return new WaitForSeconds(1.25f);
        GameManager.instance.PlaySfx(termometer);
        // Charging and revealing the status happen while the screen is black. UpdateStatus is the
        // step that turns the hidden status into Negative, Positive or Cured on the HUD.
        GameManager.instance.IncreaseMoney(-100);
        GameManager.instance.UpdateStatus();
        PlayerMovement.instance.gameObject.SetActive(true);
        PlayerMovement.instance.transform.position = position.position;
        StartCoroutine(GameManager.instance.SetDirection(GameManager.Facing.Front));
        CurrentSceneManager.transitionScreen.Play("Black_out");
        yield return new WaitForSeconds(1.25f);
        // Movement stays blocked until the fade-out wait has finished.
        PlayerMovement.canMove = true;
    }

    //Interactable 'No' button is being pressed.
    public void X()
    {
        canvasCheckUp.SetActive(false);
        PlayerMovement.canMove = true;
    }

    #endregion Methods
}
