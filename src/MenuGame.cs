/*
 * Runs the in-level HUD. StartUp caches the human layers and the tagged buttons, may open the ad
 * menu, spawns treasure if this level sits in a treasure slot, and hides the ad and result
 * windows. Update then watches the player: zero health opens the try-again window, and once no
 * object in Game.Instance.Humans is on a human layer, it opens the next window and records
 * progress. After either result, Enter picks next or restart. PickUpTreasure saves the pickup and
 * frees this level's treasure slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuGame : MonoBehaviour {

    public GameObject NextWindow;
    public GameObject TryAgainWindow;
    public GameObject[] AdButtons;

    private int HumanLayer;
    private int HumanAlertLayer;
    private Entity Player;
    private List<Button> ButtonList = new List<Button>();

    private bool result;

    private void StartUp(bool playIntro) {
        HumanLayer = LayerMask.NameToLayer("Human");
        HumanAlertLayer = LayerMask.NameToLayer("AlertHuman");

        GameObject[] btnObjs = GameObject.FindGameObjectsWithTag("TagButton");
        foreach (GameObject btnObj in btnObjs) {
            Button btn = btnObj.GetComponent<Button>();
            if (btn != null)
                ButtonList.Add(btn);
        }

        // The post-decrement lowers LastAdCount on every level start, even when no ad is ready.
        // The ad menu opens only if the value was 0 or below before the decrement. Example: 1
        // becomes 0 with no ad, and the next start shows one if an ad is ready.
        if (Game.LastAdCount-- <= 0 && Advertisement.IsReady()) {
            MenuMgr.ActivateState(MenuMgr.AdMenu, false);
        }

        // Only the first matching slot counts, so treasure spawns at most once even if the level
        // appears in two slots.
        for (int i = 0; i < Game.Instance.LastLevelTreasure.Length; ++i) {
            if (Application.loadedLevel == Game.Instance.LastLevelTreasure[i]) {
                Game.Instance.SpawnTreasure();
                break;
            }
        }

        // The ad buttons start hidden, and Update shows them once the player holds treasure and a
        // rewarded video is ready.
        foreach(GameObject g in AdButtons)
            g.SetActive(false);
        TryAgainWindow.SetActive(false);
        NextWindow.SetActive(false);
    }

    public void PickUpTreasure() {
        Game.Instance.HasTreasure = true;
        // The count is capped at 99, so a count of 99 stays 99. The "ht" key marks that the player
        // holds treasure.
        Game.Instance.TreasureCount = Mathf.Min(Game.Instance.TreasureCount + 1, 99);
        SaveData.SetInt("tc", Game.Instance.TreasureCount);
        SaveData.SetString("ht", "t");

        //Remove from available Ad Treasure List
        for (int i = 0; i < Game.Instance.LastLevelTreasure.Length; ++i)
            if (Application.loadedLevel == Game.Instance.LastLevelTreasure[i]) {
                // Setting the slot to -1 marks it empty, so a finished normal ad can fill it
                // again.
                Game.Instance.LastLevelTreasure[i] = -1;
                SaveData.SetInt("llt" + i.ToString(), Game.Instance.LastLevelTreasure[i]);
            }
        SaveData.Save();
    }

    public void EnableButtons(bool enable) {
        foreach (Button btn in ButtonList) {
            btn.interactable = enable;
        }
    }

    void Update() {
        // Nothing runs until Game.Instance exists. Player is then looked up once and cached.
        if (Game.Instance != null) {
            if (Player == null)
                Player = Game.Instance.Player.GetComponent<Entity>();

            //Update Ad Buttons
            if (Game.Instance.HasTreasure && Advertisement.IsReady("rewardedVideoZone")) {
                foreach (GameObject g in AdButtons)
                    g.SetActive(true);
            }

            // Once a result window is up, the rest of Update is skipped. Only Enter or Return
            // acts: it picks next when the next window shows and restart otherwise.
            if (result) {
                if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) {
                    if (NextWindow.activeSelf)
                        OnNext();
                    else
                        OnRestart();
                }
                return;
            }

            // The try-again check comes first, so a dead player never counts as clearing the
            // level.
            if (Player.Health <= 0) {
                TryAgainWindow.SetActive(true);
                result = true;
            } else if (!NextWindow.activeSelf && Player.Health > 0) {
                // Any remaining object on the Human or AlertHuman layer means the level is not
                // cleared yet, so Update returns. Destroyed entries read as null and are skipped.
                foreach (GameObject g in Game.Instance.Humans) {
                    if (g == null) 
                        continue;
                    if (g.layer == HumanLayer || g.layer == HumanAlertLayer) {
                        return;
                    }
                }
                Game.Instance.ShakeCamera();
                NextWindow.SetActive(true);
                result = true;

                // Progress only moves forward: "lvl" keeps the highest cleared scene index, and it
                // defaults to 1.
                if (SaveData.GetInt("lvl", 1) < Application.loadedLevel) {
                    SaveData.SetInt("lvl", Application.loadedLevel);
                    SaveData.Save();
                }
            }
        }
    }

    public void OnExit() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.LoadLevel(1); //Open Lvl Select
        MenuMgr.ActivateState(MenuMgr.LevelMenu, false);
        MenuMgr.Close();
    }

    public void OnRestart() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void OnNext() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        // Like OnExit, this loads scene 1, the level select, rather than the next level.
        Application.LoadLevel(1);
        MenuMgr.ActivateState(MenuMgr.LevelMenu, false);
        MenuMgr.Close();

    }

    public void OnGoogleButton() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.OpenURL("market://details?id=com.pelrarix.simondemo");
    }

    public void OnAdButton() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.AdMenu, true);
    }


}
