/*
 * Rebuilds the level-select grid each time the menu starts. It removes the old buttons, then
 * creates one button for each scene from index 2 up, labels them starting at 1, and locks every
 * one beyond the level after the highest cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuLevelSelect : MonoBehaviour {

    public GameObject LevelButtonPrefab;
    public Transform Grid;

    private int MaxLevels;

    private void StartUp(bool playIntro) {
        MaxLevels = Application.levelCount;

        GameObject go;

        List<GameObject> childrenHold = new List<GameObject>();

        // Children are collected first because unparenting them during the loop would shrink
        // childCount and shift the indices.
        for (int i = 0; i < Grid.childCount; ++i)
            childrenHold.Add(Grid.GetChild(i).gameObject);

        foreach (GameObject child in childrenHold) {
            child.transform.SetParent(null);
            Destroy(child);
        }


        int highestCleared = SaveData.GetInt("lvl", 1);
        for(int i = 2; i < MaxLevels; ++i) {
            go = Instantiate(LevelButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.SetParent(Grid);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            if(playIntro) {
                Animation anim;
                // With the intro, each button starts squashed to zero width and its animation
                // plays from there.
                go.transform.localScale = new Vector3(0, 1, 1);
                anim = go.GetComponent<Animation>();
                anim.Play();
            }

            LevelButton b= go.GetComponent<LevelButton>();
            b.ID = i;
            // Labels run one below the scene index, so scene 2 shows as level 1.
            b.Label.text = (i - 1).ToString();

            // Example: with "lvl" at 3, scenes 2 to 4 stay clickable, and scene 5 onward is
            // locked.
            if (i > highestCleared + 1 && go != null)
                go.GetComponent<Button>().interactable = false;
        }
    }

    public void OnBackButton() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.MainMenu, false);
    }

}
