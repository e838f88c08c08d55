using UnityEngine;

/// <summary>
/// The hero's numbers. The flag of addStr and the others marks a point that comes from gear.
/// </summary>
public class Player : MonoBehaviour
{
    public int headDefence, chestDefence, legsDefence;
    public int minAttack, maxAttack;
    public int str, dex, acc, vit;
    public int curHealth, maxHealth;
    public float dodgeChance, criticalChance;

    public void addStr(bool fromItem)
    {
        str++;
    }

    public void addDex(bool fromItem)
    {
        dex++;
    }

    public void addAcc(bool fromItem)
    {
        acc++;
    }

    public void addVit(bool fromItem)
    {
        vit++;
    }

    public void remStr(bool fromItem)
    {
        str--;
    }

    public void remDex(bool fromItem)
    {
        dex--;
    }

    public void remAcc(bool fromItem)
    {
        acc--;
    }

    public void remVit(bool fromItem)
    {
        vit--;
    }

    /// <summary>
    /// Health never goes above maxHealth, and the health bar follows it.
    /// </summary>
    public void restoreHP(int hp)
    {
        curHealth += hp;
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }
        UiManager.instance.helthSlider.value = curHealth;
    }
}
