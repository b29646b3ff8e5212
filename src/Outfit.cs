/*
 * Serializable outfit data. Each Outfit holds sprites for body parts, a cost and unlock flag per
 * part, and stat bonuses for zombies and demons. CurrentOutfit records a chosen index per part and
 * its own bonus values.
 */
using UnityEngine;

[System.Serializable]
public class Outfit 
{
    public string Name;

    public Sprite Head;
    public Sprite Mouth;
    public Sprite Eye;
    public Sprite Hand;
    public Sprite Foot;
    public Sprite Body;

    public int HeadCost;
    public int BodyCost;
    public int HandsCost;
    public int FeetCost;

    public bool HeadUnlocked;
    public bool BodyUnlocked;
    public bool HandsUnlocked;
    public bool FeetUnlocked;

    public float ZombieHealthBonus;
    public float ZombieDamageBonus;
    public float ZombieSpeedBonus;

    public float DemonHealthBonus;
    public float DemonDamageBonus;
    public float DemonSpeedBonus;

    public string DetailText;
}

[System.Serializable]
public class CurrentOutfit
{
    /// <summary>
    /// Each part starts at -1, an index no array holds.
    /// </summary>
    public int Head = -1;
    public int Body = -1;
    public int Hands = -1;
    public int Feet = -1;

    public float ZombieHealthBonus;
    public float ZombieDamageBonus;
    public float ZombieSpeedBonus;

    public float DemonHealthBonus;
    public float DemonDamageBonus;
    public float DemonSpeedBonus;
}
