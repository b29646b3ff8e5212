using UnityEngine;

/// <summary>
/// Owns the tagged menu panels and keeps exactly one active. The static state outlives scene
/// reloads.
/// </summary>
public class MenuMgr : MonoBehaviour
{
    /// <summary>
    /// These indices refer to tagged children in hierarchy order, so reordering the children
    /// changes which panel each constant opens.
    /// </summary>
    public static int MainMenu = 0;
    public static int LevelMenu = 1;
    public static int OptionMenu = 2;
    public static int StoreMenu = 3;
	public static int RewardMenu = 4;
	public static int AdMenu = 5;

    /// <summary>
    /// This is static, so the long intro plays only once per app run even when the scene reloads.
    /// </summary>
    private static bool PlayIntro = true;
    private static GameObject[] PanelStates;
    private static int CurrentState = MenuMgr.MainMenu;

    private void Start()
    {
        BackGroundMusic.StartMusic(Game.Instance.MusicVolume);

        // Build a list of all of our little menu controllers
        System.Collections.Generic.List<GameObject> results = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "TagMenu")
            {
                results.Add(transform.GetChild(i).gameObject);
            }
        }
        // PanelStates is rebuilt on each Start, because static GameObject references go stale
        // after a scene load.
        PanelStates = results.ToArray();

        // CurrentState keeps its value across reloads, so reloading the scene reopens whichever
        // panel was last active.
        ActivateState(CurrentState, PlayIntro);
        PlayIntro = false;
    }

    public static GameObject GetActiveWindow()
    {
        return PanelStates[CurrentState];
    }

    public static void Close()
    {
        PanelStates[CurrentState].SetActive(false);
    }

    /// <summary>
    /// Calls StartUp only on the chosen panel, after it is activated, so the panel can start
    /// coroutines. Panels without StartUp are ignored.
    /// </summary>
    public static void ActivateState(int index, bool playIntro = false)
    {
        CurrentState = index;
        for (int i = 0; i < PanelStates.Length; i++)
        {
            if (i == index)
            {
                PanelStates[i].SetActive(true);
                PanelStates[i].SendMessage("StartUp", playIntro, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                PanelStates[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// GetKeyDown fires only on the first frame the key is held, so one long press acts once.
    /// </summary>
    void Update()
    {
        // On android this the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // When we are in the main menu close out the game.
            if (CurrentState == MenuMgr.MainMenu && Application.loadedLevel == 1)
            {
                Application.Quit();
            }
            // Reset our menu if we are in the main level
            else if (Application.loadedLevel == 1)
            {
                CurrentState = MenuMgr.MainMenu;
                ActivateState(CurrentState);
            }
            // If we are NOT in the main level then load our main level
            else
            {
                Application.LoadLevel(1);
            }
        }
    }
}
