/*
 * Hits the player's health for 100 whenever the player enters this car's trigger.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            GameManager.instance.HealthHit(100);
        }
    }
}
