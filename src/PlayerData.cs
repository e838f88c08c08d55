/*
 * Holds a player's stats, health, experience, position, five equipment strings, an inventory
 * string and map progress as plain fields, marked serializable for saving and loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
class PlayerData
{
    public int str;
    public int dex;
    public int acc;
    public int vit;

    public int curHealth;
    public int currExp;
    public int level;
    public int nextLvlExp;
    public int skillPoints;

    public float x;
    public float y;

    public string head;
    public string chest;
    public string legs;

    public string lHand;
    public string rHand;

    public string inventoryCode;

    public int maplvl;
    public Dictionary<int, bool> monsterMap;

}
