/*
 * Shows the player's prompt canvas while a Player-tagged collider is inside this trigger. Pressing
 * InteractableKey there invokes interact unless the game is paused.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public KeyCode InteractableKey = KeyCode.E;

    public UnityEvent interact;
    /// <summary>
    /// True between the player's trigger enter and trigger exit.
    /// </summary>
    bool player;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerMovement.instance.UI_Canvas.SetActive(true);
            player = true;
        }
    }
    void Update()
    {
        if (player && Input.GetKeyDown(InteractableKey) && !GameManager.pause)
        {
            interact.Invoke();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerMovement.instance.UI_Canvas.SetActive(false);
            player = false;
        }
    }
}
