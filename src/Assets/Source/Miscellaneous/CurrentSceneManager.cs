using UnityEngine;
using UnityEngine.UI;

/*
 * Handling de displaying of everything in every scene
 */

public class CurrentSceneManager : MonoBehaviour
{
    //Enum for representing defferent flats
    public enum Location
    {
        Home = 0,
        Street = 1,
        Store = 2,
        Clinic = 3
    }

    #region Variables

    //HUD stuffs
    public Slider _sliderHP, _sliderImm, _sliderFtg, _sliderHyg;
    public Text _status, _coin, _days;
    public Animator _transitionScreen;
    public Location _currentLoc;

    public GameObject _pauseCanvas;
    public GameOverScreen _gameOverScreen;

    //Access class that defined above
    public static Slider sliderHP, sliderImm, sliderFtg, sliderHyg;
    public static Text status, coin, days;
    public static Animator transitionScreen;
    public static Location currentLoc;
    public static GameObject pauseCanvas;
    public static GameOverScreen gameOverScreen;

    #endregion Variables

    #region Methods

    //Define binded and public stuffs
    private void Awake()
    {
        // Unity runs Awake before sceneLoaded callbacks. These statics are therefore set by the
        // time the persistent GameManager rebinds its HUD to this scene.
        sliderHP = _sliderHP;
        sliderImm = _sliderImm;
        sliderFtg = _sliderFtg;
        sliderHyg = _sliderHyg;
        status = _status;
        coin = _coin;
        days = _days;
        transitionScreen = _transitionScreen;
        // Picks the drain rates and music in GameManager.SceneLoaded.
        currentLoc = _currentLoc;
        pauseCanvas = _pauseCanvas;
        gameOverScreen = _gameOverScreen;
    }

    //Unpausing the game
    public void Unpause()
    {
        // GameManager.Pause ignores the request while movement is locked.
        GameManager.Pause(false);
    }

    //Back to main menu
    public void Quit()
    {
        GameManager.instance.BackToMenu();
    }

    //Any click sfx here
    public void Click()
    {
        GameManager.instance.PlaySfx(GameManager.instance.click);
    }

    #endregion Methods
}
