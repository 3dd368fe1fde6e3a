/*
 * Item asset; itemCode forms the quantity key as "ItemCode" plus the number.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Item", menuName ="New Item")]
public class ScriptableItems : ScriptableObject
{
    public int itemCode;
    public int price;
    public Sprite icon;
}
