/*
 * Moves the player through a door. It fades the screen out and blocks movement, then plays the
 * door sound. It stores the facing and spawn position in GameManager's statics and loads the scene
 * at build index sceneId + 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Handling hte door movement
 */

public class Doors : MonoBehaviour
{
    #region Variables

    public GameManager.Facing now = GameManager.Facing.Front;
    public int sceneId;
    public AudioClip door_sfx;
    public Vector2 nextPos;

    #endregion Variables

    #region Methods

    //Using the door causes you to move
    public void MoveScene()
    {
        // The trigger starts the fade, and the coroutine waits 1.25 s before loading.
        CurrentSceneManager.transitionScreen.SetTrigger("Out");
        StartCoroutine(Move_Scene());
    }

    //Moving the player
    private IEnumerator Move_Scene()
    {
        PlayerMovement.canMove = false;
        GameManager.instance.StopMoving();
        yield return new WaitForSeconds(1.25f);
        GameManager.instance.PlaySfx(door_sfx);
        // The time the player leaves Home is stored, and GameManager later charges fatigue from it
        // when the player returns.
        if (CurrentSceneManager.currentLoc == CurrentSceneManager.Location.Home) GameManager.instance.timeLeftHouse = Time.time;
        GameManager.current = now;
        GameManager.position = nextPos;
        // The +1 offset means sceneId 0 loads build index 1. Index 0 is the scene BackToMenu
        // loads.
        SceneManager.LoadScene(sceneId + 1);
    }

    #endregion Methods
}
