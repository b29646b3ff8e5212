/*
 * On click, this level-select button plays a sound, loads scene ID and closes the menu. At start
 * it shows the treasure icon when that level has treasure.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    public int ID;
    public Text Label;
    public Image Treasure;

    public void OnClick() {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.LoadLevel(ID);
        MenuMgr.ActivateState(MenuMgr.MainMenu, false);
        MenuMgr.Close();
    }

    void Start() {
        Treasure.gameObject.SetActive(Game.Instance.LevelHasTreasure(ID));
    }
}
