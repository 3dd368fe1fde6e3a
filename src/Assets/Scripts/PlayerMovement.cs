/*
 * Moves the player with Rigidbody2D velocity from the raw horizontal and vertical axes, and swaps
 * the animator controller to show a mask. Static canMove and wearingMask let other scripts lock
 * movement and keep the mask state across scene loads, while instance points at the latest Awake.
 * Escape pauses through GameManager even when movement is locked.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement instance;
    public float normalSpeed = 10f;
    public AudioClip steppingSfx;
    public float speedModifier;
    Animator anim;
    float currentSpeed;
    Rigidbody2D rb;
    float moveX, moveY;
    public GameObject UI_Canvas;
    public static bool canMove;
    static bool wearingMask;
    public RuntimeAnimatorController maskedController, unmaskedController;

    private void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        transform.position = GameManager.position;
        if (wearingMask)
        {
            ChangeToMasked();
        }
        else
        {
            ChangeToUnmasked();
        }
        anim.SetBool("Outside", CurrentSceneManager.currentLoc == CurrentSceneManager.Location.Street);
    }
    public void Step()
    {
        GameManager.instance.PlaySfx(steppingSfx);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            GameManager.Pause(true);

        if (GameManager.pause || !canMove) return;
        // Z follows half of y, so objects lower on screen get a smaller z; for example, y 4 gives
        // z 2.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y/2);
        moveX = Input.GetAxisRaw("Horizontal");
        moveY = Input.GetAxisRaw("Vertical");

        anim.SetFloat("MoveY", moveY * 10);
        anim.SetFloat("MoveX", moveX * 10);
        // speedModifier is the fraction of speed removed, so 10 with 0.3 gives 7.
        currentSpeed = normalSpeed - (normalSpeed * speedModifier);
        rb.velocity = new Vector2(moveX, moveY).normalized * currentSpeed;
    }
    public void ChangeToMasked()
    {
        wearingMask = true;
        anim.runtimeAnimatorController = maskedController;
    }
    public void ChangeToUnmasked()
    {
        wearingMask = false;
        anim.runtimeAnimatorController = unmaskedController;
    }
    public static bool IsMasked() => wearingMask;
}
