/*
 * Fills a UI Text either by language alone or with an item's stored quantity between two strings.
 * On each activation it re-enables a linked button, then disables it a frame later if that
 * quantity is below req.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoTextUpdater : MonoBehaviour
{
    public int req = 1;
    public Button button;
    public Text text;
    [TextArea(3, 10)][SerializeField] public string before, after;
    public ScriptableItems item;

    /// <summary>
    /// MainMenuManager reruns this after a language change. With no item, after is shown as the
    /// English text and before otherwise.
    /// </summary>
    public void Start()
    {
        if (!item)
        {
            if (GameManager.engLang)
                text.text = after;
            else
                text.text = before;
        }
    }
    private void OnEnable()
    {
        if (item)
        {
            text.text = before + GameManager.instance.itemQuantity["ItemCode" + item.itemCode] + after;
        }
        if (button)
        {
            button.interactable = true;
            StartCoroutine(ButtonUpdate());
        }
    }
    IEnumerator ButtonUpdate()
    {
        yield return null;
        if (GameManager.instance.itemQuantity["ItemCode" + item.itemCode] < req)
            button.interactable = false;
    }
}
