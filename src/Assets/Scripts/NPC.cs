/*
 * Drives an NPC's movement, animation flags and bump penalties. Awake uses customerCode to decide
 * whether the NPC moves by itself. When it does, LateUpdate sets the same horizontal speed every
 * frame. A touch from the player costs immunity and points, at most once every 100 frames, and a
 * sick NPC also runs GameManager's sickness check.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public bool sick; //jika true maka akan terkena corona
    public bool silent;
    public int customerCode;
    public float speed;
    private Animator animator;
    private Rigidbody2D rb;
    private bool moves = false;
    private int bumpCooldown = 0;

    private void Awake() {
        animator = GetComponent<Animator>();
        // Code -1 returns before rb is fetched, so that NPC never moves. Code 0 moves, and any
        // other code only sets the animator.
        if (customerCode == -1) return;
        if (customerCode == 0) moves = true;
        else if (animator != null) animator.SetInteger("CustomerCode", customerCode);
        rb = GetComponent<Rigidbody2D>();
    }

    void LateUpdate() {
        // Counts frames; only a bump resets it to zero.
        bumpCooldown++;
        if(moves)
        this.rb.velocity = new Vector2(this.speed, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") && bumpCooldown > 100) {
            bumpCooldown = 0;
            GameManager.instance.ImmunityHit(5);
            GameManager.points -= 2;
            GameManager.bumped = true;
            if (sick)    
                GameManager.instance.SickCheck();
        }
    }

    public void Walk(GameManager.Facing direction) {
        animator.SetBool("Idle", false);
        // Front and Left together encode the four facings: true/true is front, false/false is
        // back, false/true is left, and true/false is right.
        switch(direction) {
            case GameManager.Facing.Front :
                animator.SetBool("Front", true);
                animator.SetBool("Left", true);
                break;
            case GameManager.Facing.Back :
                animator.SetBool("Front", false);
                animator.SetBool("Left", false);
                break;
            case GameManager.Facing.Left :
                animator.SetBool("Front", false);
                animator.SetBool("Left", true);
                break;
            case GameManager.Facing.Right :
                animator.SetBool("Front", true);
                animator.SetBool("Left", false);
                break;
        }
    }

    public void Idle() {
        animator.SetBool("Idle", true);
    }

    public void Step() {
        // Silent NPCs, which NPCSpawner makes of every pooled NPC, skip the player's Step call.
        if (!silent) PlayerMovement.instance.Step();
    }

}
