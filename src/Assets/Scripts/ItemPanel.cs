/*
 * UI row for one item. SetQuantity shows the count as "x" plus the number, and removal is
 * forwarded to StoreManager.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour
{
    public ScriptableItems item;
    public Text price, quantity;
    public Image icon;
    public void SetQuantity(int q)
    {
        quantity.text = "x" + q;
    }
    public void DecreaseQuantity()
    {
        StoreManager.instance.RemoveItemFromList(item);
    }
    public void Click() => GameManager.instance.PlaySfx(GameManager.instance.click);
}
