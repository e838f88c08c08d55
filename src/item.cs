using UnityEngine;

/// <summary>
/// Data of one item object. type is 1 left hand, 2 right hand, 3 helmet, 4 armour, 5 trousers and
/// 6 heal potion.
/// </summary>
public class item : MonoBehaviour
{
    public int id;
    public int type;
    public bool isStackable;
    public int countItem;
    public Sprite image;
    public string pathPrefab;

    public int defens;
    public int attack;
    public int strBonus;
    public int dexBonus;
    public int accBonus;
    public int vitBonus;
    public int hpBonus;
    public int restoreHp;
    public float dodgeChanceBonus;
    public float criticalChanceBonus;
}
