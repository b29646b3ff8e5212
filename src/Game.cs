using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's game object: its references, the saved progress and the helpers that entities
/// share. There is one in the menu scene and one in each level.
/// </summary>
public class Game : MonoBehaviour
{
    public static Game Instance;

    public static int ZombieMask = 1 << LayerMask.NameToLayer("Zombie");
    public static int PlayerMask = 1 << LayerMask.NameToLayer("Player");
    public static int DefaultMask = 1 << LayerMask.NameToLayer("Default");

    /// <summary>
    /// Level starts between ads; LastAdCount counts down to the next one.
    /// </summary>
    public static int MaxAdCount = 5;
    public static int LastAdCount = MaxAdCount;

    public GameObject Player;
    public GameObject[] Humans;
    public Camera Camera3D;
    public GameObject HealthBarPanel;
    public GameObject HealthBarPrefab;
    public GameObject BloodSystemPrefab;
    public GameObject PortalSystemPrefab;
    public GameObject ActionMenu;
    public Image LeftActionImage;
    public Image RightActionImage;
    public Sprite EnterPortal;
    public Sprite EnterZombie;
    public GameObject Treasure;
    public Outfit[] OutfitList;

    /// <summary>
    /// How far a human sees.
    /// </summary>
    public float SightRange = 6.0f;

    public CurrentOutfit CurOutfit = new CurrentOutfit();
    public int Money;
    public int TreasureCount;
    public bool HasTreasure;
    public int AdFriendlyCount;
    public int[] LastLevelTreasure = { -1, -1, -1 };
    public float SoundVolume = 1.0f;
    public float MusicVolume = 1.0f;

    private float shakeTime;
    private Vector3 cameraHome;

    /// <summary>
    /// Reads the progress under the keys that the menus save, then works out the outfit bonuses.
    /// </summary>
    void Awake()
    {
        Instance = this;

        Money = SaveData.GetInt("m", Money);
        TreasureCount = SaveData.GetInt("tc", TreasureCount);
        HasTreasure = SaveData.GetString("ht") == "t";
        AdFriendlyCount = SaveData.GetInt("afc", AdFriendlyCount);
        for (int i = 0; i < LastLevelTreasure.Length; i++)
        {
            LastLevelTreasure[i] = SaveData.GetInt("llt" + i.ToString(), LastLevelTreasure[i]);
        }
        SoundVolume = SaveData.GetFloat("snd", SoundVolume);
        MusicVolume = SaveData.GetFloat("msc", MusicVolume);

        CurOutfit.Head = SaveData.GetInt("h", CurOutfit.Head);
        CurOutfit.Body = SaveData.GetInt("b", CurOutfit.Body);
        CurOutfit.Hands = SaveData.GetInt("hs", CurOutfit.Hands);
        CurOutfit.Feet = SaveData.GetInt("f", CurOutfit.Feet);

        // An unlock flag that was never saved keeps the scene's value.
        for (int i = 0; i < OutfitList.Length; i++)
        {
            OutfitList[i].HeadUnlocked = Unlocked(i.ToString() + "uh", OutfitList[i].HeadUnlocked);
            OutfitList[i].BodyUnlocked = Unlocked(i.ToString() + "ub", OutfitList[i].BodyUnlocked);
            OutfitList[i].HandsUnlocked = Unlocked(i.ToString() + "uhs", OutfitList[i].HandsUnlocked);
            OutfitList[i].FeetUnlocked = Unlocked(i.ToString() + "uf", OutfitList[i].FeetUnlocked);
        }

        AssignOutfitBonuses();
    }

    private static bool Unlocked(string key, bool current)
    {
        string saved = SaveData.GetString(key);
        return (saved == null) ? current : saved == "t";
    }

    /// <summary>
    /// The component on the object or on its nearest parent.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The nearest living player or zombie that is not in the dark, on the side the shooter faces
    /// and within SightRange; null if there is none.
    /// </summary>
    public Entity FindTarget(Entity shooter)
    {
        int zombieLayer = LayerMask.NameToLayer("Zombie");
        Entity target = null;
        float nearest = SightRange * SightRange;

        for (int i = -1; i < Humans.Length; i++)
        {
            GameObject g = (i < 0) ? Player : Humans[i];
            if (g == null || (i >= 0 && g.layer != zombieLayer))
                continue;

            Entity e = g.GetComponent<Entity>();
            Vector3 offset = g.transform.position - shooter.transform.position;
            if (e == null || e.Health <= 0 || e.inDark || offset.x * shooter.Facing.x <= 0 || offset.sqrMagnitude >= nearest)
                continue;

            target = e;
            nearest = offset.sqrMagnitude;
        }
        return target;
    }

    /// <summary>
    /// The height half-way between the two objects.
    /// </summary>
    public float GetMidPoint(GameObject a, GameObject b)
    {
        return (a.transform.position.y + b.transform.position.y) * 0.5f;
    }

    public void ShakeCamera()
    {
        if (shakeTime <= 0)
            cameraHome = Camera3D.transform.position;
        shakeTime = 0.3f;
    }

    void Update()
    {
        // The camera jumps from side to side each frame while the shake lasts, then goes back.
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            float side = ((int)(shakeTime / Time.deltaTime) % 2 == 0) ? 0.2f : -0.2f;
            Camera3D.transform.position = (shakeTime > 0) ? cameraHome + Vector3.right * side : cameraHome;
        }
    }

    public bool LevelHasTreasure(int level)
    {
        return System.Array.IndexOf(LastLevelTreasure, level) >= 0;
    }

    public void SpawnTreasure()
    {
        Treasure.SetActive(true);
    }

    /// <summary>
    /// Each worn piece adds a quarter of its outfit's bonuses, so a whole outfit gives all of them.
    /// </summary>
    public void AssignOutfitBonuses()
    {
        CurOutfit.ZombieHealthBonus = 0;
        CurOutfit.ZombieDamageBonus = 0;
        CurOutfit.ZombieSpeedBonus = 0;
        CurOutfit.DemonHealthBonus = 0;
        CurOutfit.DemonDamageBonus = 0;
        CurOutfit.DemonSpeedBonus = 0;

        foreach (int piece in new int[] { CurOutfit.Head, CurOutfit.Body, CurOutfit.Hands, CurOutfit.Feet })
        {
            if (piece < 0)
                continue;

            Outfit o = OutfitList[piece];
            CurOutfit.ZombieHealthBonus += o.ZombieHealthBonus * 0.25f;
            CurOutfit.ZombieDamageBonus += o.ZombieDamageBonus * 0.25f;
            CurOutfit.ZombieSpeedBonus += o.ZombieSpeedBonus * 0.25f;
            CurOutfit.DemonHealthBonus += o.DemonHealthBonus * 0.25f;
            CurOutfit.DemonDamageBonus += o.DemonDamageBonus * 0.25f;
            CurOutfit.DemonSpeedBonus += o.DemonSpeedBonus * 0.25f;
        }
    }
}
