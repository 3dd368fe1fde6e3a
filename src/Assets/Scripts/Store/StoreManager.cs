/*
 * Runs the store's shopping cart. Items picked from shelves are added as ShoppingList entries,
 * each tied to a UI panel laid out in a two-column grid, and a running total is kept on screen.
 * Counters for hand sanitizer, masks and vitamins start from GameManager's bought totals and cap
 * each at three. A barrier goes up when an item enters a cart whose total is zero, and it comes
 * down when the total returns to zero or the bill is paid. PayTheBill deducts the money, records
 * the purchases in GameManager and empties the cart through RemoveItemFromList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{

    /// <summary>
    /// The constructor fills the panel's price, icon and item from the ScriptableItems and starts
    /// the quantity at 1.
    /// </summary>
    public class ShoppingList
    {
        public ScriptableItems item;
        public int quantity;
        public ItemPanel panel;

        public ShoppingList(ScriptableItems i, ItemPanel p)
        {
            item = i;
            panel = p;
            quantity = 1;
            panel.SetQuantity(quantity);
            p.price.text = i.price.ToString();
            p.icon.sprite = i.icon;
            p.item = item;
        }

        public void IncreaseQuantity()
        {
            quantity++;
            panel.SetQuantity(quantity);
        }
    }

    private List<ShoppingList> shoppingList;
    public static StoreManager instance;
    public GameObject textEButton;
    public GameObject itemPanelPrefab;
    public GameObject panelMaling;
    public GameObject canvasBorong;
    public RectTransform shoppingListContent;
    public Image imagePlayerUI;
    public Text totalPriceText;
    public Text kasirPrice1;
    public Text kasirPrice2;
    public Text borongBarang;
    public BoxCollider2D col;
    public BoxCollider2D kasir;
    public AudioClip cashier;
    private int totalPrice;
    /// <summary>
    /// Each counts units of that item already bought plus those now in the cart.
    /// </summary>
    private int sanitizerCount, maskCount, vitaminCount;

    private void Awake() {
        instance = this;
        shoppingList = new List<ShoppingList>();
        totalPrice = 0;
        sanitizerCount = GameManager.sanitizersBought;
        maskCount = GameManager.masksBought;
        vitaminCount = GameManager.vitaminsBought;
    }

    public void SetUIImage(Sprite image) {
        imagePlayerUI.gameObject.SetActive(true);
        imagePlayerUI.sprite = image;
        textEButton.SetActive(false);
    }

    public void BukaPanelBayar(GameObject canvas) {
        PlayerMovement.canMove = false;

        //update tampilan nominal total yg harus dibayarkan
        kasirPrice1.text = "Total: " + totalPrice.ToString();
        kasirPrice2.text = "Total: " + totalPrice.ToString();

        canvas.SetActive(true);
    }

    public void BukaPanelBorong(string barang) {
        PlayerMovement.canMove = false;
        borongBarang.text = GameManager.engLang ? "You have reached the limit for the number of "+barang+" you can buy today." : "Kamu telah mencapai batas jumlah "+barang+" yang dapat dibeli hari ini.";
        canvasBorong.SetActive(true);
    }

    public void PayTheBill(GameObject canvas) {
        if (totalPrice <= GameManager.instance.GetCurrentMoney()) {
            GameManager.instance.PlaySfx(cashier);
            GameManager.instance.IncreaseMoney(-totalPrice);
            EnableBarrier(false);
            // Walks backwards because RemoveItemFromList deletes an entry once its quantity
            // reaches zero.
            for (int i = shoppingList.Count - 1; i >= 0; i--) {
                int quantity = shoppingList[i].quantity;
                if (GameManager.instance.itemQuantity.ContainsKey("ItemCode"+shoppingList[i].item.itemCode)) {
                    GameManager.instance.itemQuantity["ItemCode"+shoppingList[i].item.itemCode] += quantity;
                    // Adding the quantity here offsets the decrements RemoveItemFromList makes
                    // below, so the counter keeps the paid items. For example, 2 masks in the cart
                    // give maskCount 2, then 4, then 2 again after both removals, and masksBought
                    // rises by 2.
                    if (shoppingList[i].item.itemCode == 10) {
                        GameManager.sanitizersBought += quantity;
                        sanitizerCount += quantity;
                    }
                    if (shoppingList[i].item.itemCode == 6) {
                        GameManager.masksBought += quantity;
                        maskCount += quantity;
                    }
                    if (shoppingList[i].item.itemCode == 7) {
                        GameManager.vitaminsBought += quantity;
                        vitaminCount += quantity;
                    }
                }
                else {
                    Debug.LogWarning("Kasi tau jalrano");
                    Debug.LogWarning("ItemCode"+shoppingList[i].item.itemCode);
                    GameManager.instance.itemQuantity.Add("ItemCode"+shoppingList[i].item.itemCode, quantity);
                }
                for (int j = 0; j < quantity; j++)
                {
                    // Each removal also subtracts the item's price, so totalPrice is back to zero
                    // once the cart is empty.
                    RemoveItemFromList(shoppingList[i].item);
                }
            }
        }
        else {
            // With too little money the cart stays as it is, and the given canvas is shown with
            // movement frozen.
            PlayerMovement.canMove = false;
            canvas.SetActive(true);
        }
    }

    public void TutupPanel(GameObject canvas) {
        PlayerMovement.canMove = true;
        canvas.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            SetActiveEButton();
        }
    }

    /// <summary>
    /// Fires only on non-trigger contact; it shows panelMaling and freezes the player.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.CompareTag("Player")) {
            panelMaling.SetActive(true);
            PlayerMovement.canMove = false;
        }
    }

    public void SetActiveEButton() {
        imagePlayerUI.gameObject.SetActive(false);
        textEButton.SetActive(true);
    }

    private void UpdateTotalPrice(int price) {
        totalPrice += price;
        totalPriceText.text = totalPrice.ToString();
    }

    /// <summary>
    /// Removes one unit of the item. It subtracts the price, lowers the matching limit counter and
    /// the entry's quantity, and when the quantity reaches zero it deletes the entry and its panel.
    /// </summary>
    public void RemoveItemFromList(ScriptableItems item) {
        UpdateTotalPrice(-item.price);

        int listSize = shoppingList.Count;
        for (int i = 0; i < listSize; i++) {
            if (shoppingList[i].item.itemCode == item.itemCode) {
                if (item.itemCode == 10) {
                    sanitizerCount--;
                }
                if (item.itemCode == 6) {
                    maskCount--;
                }
                if (item.itemCode == 7) {
                    vitaminCount--;
                }

                ShoppingList panelItem = shoppingList[i];
                panelItem.quantity--;
                panelItem.panel.SetQuantity(panelItem.quantity);

                if (panelItem.quantity == 0) {
                    // Gives each panel from index i onward the slot one before its own. Slot k
                    // sits at x -53 for even k and +53 for odd k, with y = -100*((k+2)/2)+48, so
                    // slots 0 and 1 share y -52 and slot 2 is at -152.
                    for (; i < listSize; i++) {
                        int isOdd = (i - 1) % 2 != 0 ? +53 : -53;
                        float offsetY = -100 * ((i - 1 + 2) / 2) + 48;
                        shoppingList[i].panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(isOdd, offsetY);
                    }

                    shoppingList.Remove(panelItem);
                    Destroy(panelItem.panel.gameObject);
                    // listSize is the count before removal, so going from 3 entries to 2 sets the
                    // height to 100*(3/2) = 100, which is one row.
                    shoppingListContent.sizeDelta = new Vector2(shoppingListContent.sizeDelta.x, 100 * (listSize / 2));
                    // An emptied cart lowers the barrier.
                    if (totalPrice == 0) {
                        EnableBarrier(false);
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// True makes col solid and enables kasir; false makes col a trigger again and disables kasir.
    /// </summary>
    private void EnableBarrier(bool enable) {
        col.isTrigger = !enable;
        kasir.enabled = enable;
    }

    public void AddItemToList(ScriptableItems item) {
        // Limited items are refused once their counter is above 2, so asking for a fourth unit of
        // any of them opens the limit panel instead.
        if (item.itemCode == 10) {
            if (sanitizerCount > 2) {
                BukaPanelBorong("hand sanitizer");
                return;
            }
            sanitizerCount++;
        }
        if (item.itemCode == 6) {
            if (maskCount > 2) {
                BukaPanelBorong(GameManager.engLang ? "mask" : "masker");
                return;
            }
            maskCount++;
        }
        if (item.itemCode == 7) {
            if (vitaminCount > 2) {
                BukaPanelBorong("vitamin");
                return;
            }
            vitaminCount++;
        }
        // An item added while the total is zero raises the barrier.
        if (totalPrice == 0) {
            EnableBarrier(true);
        }
        UpdateTotalPrice(item.price);

        // An item already in the list only gets its quantity raised, and no new panel is made.
        foreach (ShoppingList i in shoppingList)
        {
            if (i.item.itemCode == item.itemCode)
            {
                i.IncreaseQuantity();
                return;
            }
        }

        int len = shoppingList.Count;
        GameObject temp = Instantiate(itemPanelPrefab, shoppingListContent);
        RectTransform rect = temp.GetComponent<RectTransform>();

        float isOdd = len % 2 != 0 ? +53 : -53;
        // len is the new entry's slot, so len 2 gives x -53, y -100*2+48 = -152, and a content
        // height of 200 for two rows.
        float offsetY = -100 * ((len + 2) / 2) + 48;

        shoppingListContent.sizeDelta = new Vector2(shoppingListContent.sizeDelta.x, 100 * ((len + 2) / 2));
        rect.anchoredPosition = new Vector2(isOdd, offsetY);

        ShoppingList list = new ShoppingList(item, temp.GetComponent<ItemPanel>());
        shoppingList.Add(list);
    }
}
