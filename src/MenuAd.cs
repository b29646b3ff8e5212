/*
 * Shows an ad when the ad menu starts: a rewarded video if playIntro is true and one is ready,
 * otherwise any ready ad, otherwise it returns straight to the main menu. The normal-ad handler
 * adjusts and saves AdFriendlyCount, fills empty treasure slots after a finished ad, and then
 * reloads the current scene for any result. Both handlers reset Game.LastAdCount, which delays the
 * next ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MenuAd : MonoBehaviour {

    private void StartUp(bool playIntro) {
        if (playIntro && Advertisement.IsReady("rewardedVideoZone")) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = RewardAdvertisementResult;
            Advertisement.Show("rewardedVideoZone", options);
        } else if (Advertisement.IsReady()) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = NormalAdvertisementResult;
            Advertisement.Show(null, options);
        } else {
            MenuMgr.ActivateState(MenuMgr.MainMenu, false);
        }
    }

    private void NormalAdvertisementResult(ShowResult r) {
        switch (r) {
            default:
                break;

            case ShowResult.Finished:
                // A watched ad lowers AdFriendlyCount, and a skipped one raises it by 3. The clamp
                // below keeps the result between 0 and 10.
                Game.Instance.AdFriendlyCount--;

                int addedCount = 0;
                // The list starts with the current slot values, so no level is put into two slots.
                // Any -1 entries in it never match, because Random.Range never returns -1 here.
                System.Collections.Generic.List<int> ignoreList = new System.Collections.Generic.List<int>(Game.Instance.LastLevelTreasure);

                for (int i = 0; i < Game.Instance.LastLevelTreasure.Length; ++i) {
                    // A slot holding -1 is empty. The loop keeps drawing levels from 3 to
                    // levelCount - 1 until it finds an unused one, then saves it under "llt" plus
                    // the slot index.
                    while (Game.Instance.LastLevelTreasure[i] == -1) {
                        int level = Random.Range(3, Application.levelCount);
                        if (!ignoreList.Contains(level)) {
                            ignoreList.Add(level);
                            Game.Instance.LastLevelTreasure[i] = level;
                            SaveData.SetInt("llt" + i.ToString(), Game.Instance.LastLevelTreasure[i]);
                            ++addedCount;
                        }
                    }
                }
                Debug.Log("Treasure Added " + addedCount);
                break;

            case ShowResult.Skipped:
                Game.Instance.AdFriendlyCount += 3;
                break;
        }

        Game.Instance.AdFriendlyCount = Mathf.Clamp(Game.Instance.AdFriendlyCount, 0, 10);
        SaveData.SetInt("afc", Game.Instance.AdFriendlyCount);
        SaveData.Save();

        // Example: with AdFriendlyCount at 5, integer division adds 2, so LastAdCount becomes
        // MaxAdCount + 2.
        Game.LastAdCount = Game.MaxAdCount + Game.Instance.AdFriendlyCount / 2; //Just a constant to push the next ad farther off

        MenuMgr.ActivateState(MenuMgr.MainMenu, false);
        MenuMgr.Close();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Only a finished rewarded video opens the reward menu. A skipped or failed one goes back to
    /// the main menu and reloads the scene.
    /// </summary>
    private void RewardAdvertisementResult(ShowResult r) {
        switch (r) {
            case ShowResult.Skipped:
                MenuMgr.ActivateState(MenuMgr.MainMenu, false);
                MenuMgr.Close();
                Application.LoadLevel(Application.loadedLevel);
                break;

            case ShowResult.Finished:
                MenuMgr.ActivateState(MenuMgr.RewardMenu, false);
                break;

            case ShowResult.Failed:
                MenuMgr.ActivateState(MenuMgr.MainMenu, false);
                MenuMgr.Close();
                Application.LoadLevel(Application.loadedLevel);
                break;
        }

        Game.LastAdCount = Game.MaxAdCount + Game.Instance.AdFriendlyCount / 2; //Just a constant to push the next ad farther off
    }
}
