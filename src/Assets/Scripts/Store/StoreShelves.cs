/*
 * Shows this shelf's item icon when the player enters its trigger, and AddToCart puts that item in
 * the StoreManager cart.
 */
using UnityEngine;

public class StoreShelves : MonoBehaviour
{
    public ScriptableItems itemForSale;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") ) {
            StoreManager.instance.SetUIImage(itemForSale.icon);
        }
    }

    public void AddToCart() {
        StoreManager.instance.AddItemToList(itemForSale);
    }


}
