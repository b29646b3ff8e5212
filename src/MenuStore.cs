/*
 * Drives the outfit store panel. A static index browses Game.Instance.OutfitList, and LoadSprites
 * copies the selected outfit's sprites into preview images and shows a Use or a Buy button for
 * each body part. Buy handlers spend Money to unlock a part, and Use handlers switch that part of
 * CurOutfit between the selected outfit and outfit 0, then refresh the player's renderers and
 * bonuses. Progress reaches SaveData only through Save, which the Back, Restart and Next handlers
 * call before SaveData.Save.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuStore : MonoBehaviour
{
    public OutfitSwitcher OutfitSwitch;

    public GameObject NextButton;
    public GameObject RestartButton;
    public GameObject BackButton;

    public Text Title;
    public Text Money;

    public Image Head;
    public Image Mouth;
    public Image EyeLeft;
    public Image EyeRight;
    public Image HandLeft;
    public Image HandRight;
    public Image FootLeft;
    public Image FootRight;
    public Image Body;
    public Image HeadIcon;
    public Image BodyIcon;
    public Image HandsIcon;
    public Image FeetIcon;

    public Text HeadCost;
    public Text BodyCost;
    public Text HandsCost;
    public Text FeetCost;
    public Text Details;

    public GameObject HeadUseButton;
    public GameObject BodyUseButton;
    public GameObject HandsUseButton;
    public GameObject FeetUseButton;

    public GameObject HeadBuyButton;
    public GameObject BodyBuyButton;
    public GameObject HandsBuyButton;
    public GameObject FeetBuyButton;

    /// <summary>
    /// Static, so the browsed outfit survives panel switches and scene loads. It stays within
    /// 1..OutfitList.Length-1 and never selects 0, the entry that Use toggles fall back to.
    /// </summary>
    private static int CurrentIndex = 1;

    private void StartUp(bool playIntro)
    {
        LoadSprites();

        // If this panel is in the store and buy panel set things up
        if (RestartButton != null && NextButton != null)
        {
            // Only runs when Restart and Next are assigned. Exactly one of them ends up active:
            // Restart when the player's health is zero or below, Next otherwise.
            BackButton.SetActive(false);
            RestartButton.SetActive(false);
            NextButton.SetActive(false);
            Entity p = Game.Instance.Player.GetComponent<Entity>();
            if (p.Health <= 0.0f)
            {
                RestartButton.SetActive(true);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the preview from OutfitList[CurrentIndex], showing sprites whether or not a part is
    /// unlocked. Each part's Use and Buy buttons get opposite states, so only one of them is
    /// visible. The Use handlers do not check unlocks, so this pairing is what limits Use to
    /// unlocked parts in this panel.
    /// </summary>
    public void LoadSprites()
    {
        Money.text = Game.Instance.Money.ToString("N0");

        Title.text = Game.Instance.OutfitList[CurrentIndex].Name;
        Details.text = Game.Instance.OutfitList[CurrentIndex].DetailText;

        Outfit outfit = Game.Instance.OutfitList[CurrentIndex];
        Head.sprite = outfit.Head;
        Mouth.sprite = outfit.Mouth;
        EyeLeft.sprite = outfit.Eye;
        EyeRight.sprite = outfit.Eye;
        if (Game.Instance.OutfitList[CurrentIndex].HeadUnlocked)
        {
            HeadBuyButton.SetActive(false);
            HeadUseButton.SetActive(true);
        }
        else
        {
            // Cost text is only refreshed while the part is locked and its Buy button is shown.
            HeadCost.text = Game.Instance.OutfitList[CurrentIndex].HeadCost.ToString("N0");
            HeadBuyButton.SetActive(true);
            HeadUseButton.SetActive(false);
        }

        HandLeft.sprite = outfit.Hand;
        HandRight.sprite = outfit.Hand;
        if (Game.Instance.OutfitList[CurrentIndex].HandsUnlocked)
        {
            HandsBuyButton.SetActive(false);
            HandsUseButton.SetActive(true);
        }
        else
        {
            HandsCost.text = Game.Instance.OutfitList[CurrentIndex].HandsCost.ToString("N0");
            HandsBuyButton.SetActive(true);
            HandsUseButton.SetActive(false);
        }

        FootLeft.sprite = outfit.Foot;
        FootRight.sprite = outfit.Foot;
        if (Game.Instance.OutfitList[CurrentIndex].FeetUnlocked)
        {
            FeetBuyButton.SetActive(false);
            FeetUseButton.SetActive(true);
        }
        else
        {
            FeetCost.text = Game.Instance.OutfitList[CurrentIndex].FeetCost.ToString("N0");
            FeetBuyButton.SetActive(true);
            FeetUseButton.SetActive(false);
        }

        Body.sprite = outfit.Body;
        if (Game.Instance.OutfitList[CurrentIndex].BodyUnlocked)
        {
            BodyBuyButton.SetActive(false);
            BodyUseButton.SetActive(true);
        }
        else
        {
            BodyCost.text = Game.Instance.OutfitList[CurrentIndex].BodyCost.ToString("N0");
            BodyBuyButton.SetActive(true);
            BodyUseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Stages the worn part ids, every outfit's four unlock flags and Money in SaveData without
    /// committing; callers follow with SaveData.Save. Flag keys are prefixed with the outfit index,
    /// so outfit 3's head flag goes under "3uh" as "t" or "f".
    /// </summary>
    private void Save()
    {
		SaveData.SetInt("h", Game.Instance.CurOutfit.Head);
		SaveData.SetInt("b", Game.Instance.CurOutfit.Body);
		SaveData.SetInt("hs", Game.Instance.CurOutfit.Hands);
		SaveData.SetInt("f", Game.Instance.CurOutfit.Feet);

		for (int i = 0; i < Game.Instance.OutfitList.Length; i++)
        {
			SaveData.SetString(i.ToString() + "uh", Game.Instance.OutfitList[i].HeadUnlocked ? "t" : "f");
			SaveData.SetString(i.ToString() + "ub", Game.Instance.OutfitList[i].BodyUnlocked ? "t" : "f");
			SaveData.SetString(i.ToString() + "uhs", Game.Instance.OutfitList[i].HandsUnlocked ? "t" : "f");
			SaveData.SetString(i.ToString() + "uf", Game.Instance.OutfitList[i].FeetUnlocked ? "t" : "f");
        }

        // Uses the same key the reward panel writes, so both update one stored balance.
        SaveData.SetInt("m", Game.Instance.Money);
    }


    public void OnBackButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.MainMenu);

        Save();

        SaveData.Save();
    }

    /// <summary>
    /// Reloads the current scene by name, opens the main menu panel, then stages and commits
    /// progress.
    /// </summary>
    public void OnRestart()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        Application.LoadLevel(Application.loadedLevelName);
        MenuMgr.ActivateState(MenuMgr.MainMenu);

        Save();

        SaveData.Save();
    }

    public void OnNext()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Scene indices follow build order. With five scenes and scene 4 loaded, nextLevel is 5,
        // which reaches levelCount and sends play back to scene 1 with the level menu.
        int nextLevel = Application.loadedLevel + 1;

        // Progress is committed before either scene load is requested.
        Save();
        SaveData.Save();

        if (nextLevel >= Application.levelCount)
        {
            Application.LoadLevel(1);
            MenuMgr.ActivateState(MenuMgr.LevelMenu);
            // Close deactivates the panel just activated, so no menu panel is left visible after
            // the switch.
            MenuMgr.Close();
        }
        else
        {
            Application.LoadLevel(nextLevel);
            MenuMgr.ActivateState(MenuMgr.MainMenu);
            MenuMgr.Close();
        }
    }

    public void OnLeftButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Wraps within 1..Length-1: stepping left from 1 moves to the last outfit, skipping index
        // 0.
        CurrentIndex--;
        if (CurrentIndex < 1)
        {
            CurrentIndex = Game.Instance.OutfitList.Length - 1;
        }

        LoadSprites();
    }

    public void OnRightButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Stepping past the last outfit returns to 1, again skipping index 0.
        CurrentIndex++;
        if (CurrentIndex >= Game.Instance.OutfitList.Length)
        {
            CurrentIndex = 1;
        }

        LoadSprites();
    }

    public void OnHeadButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Pressing Use on the part already worn reverts it to outfit 0; otherwise the selected
        // outfit's head is worn.
        if (Game.Instance.CurOutfit.Head == CurrentIndex)
        {
            Game.Instance.CurOutfit.Head = 0;
        }
        else
        {
            Game.Instance.CurOutfit.Head = CurrentIndex;
        }

        // Refreshes the character's renderers and recomputes the stat bonuses from the new
        // CurOutfit; PlayerControls reads those bonuses in its Start.
        OutfitSwitch.LoadOutfit();
        Game.Instance.AssignOutfitBonuses();
    }

    public void OnBodyButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        if (Game.Instance.CurOutfit.Body == CurrentIndex)
        {
            Game.Instance.CurOutfit.Body = 0;
        }
        else
        {
            Game.Instance.CurOutfit.Body = CurrentIndex;
        }

        OutfitSwitch.LoadOutfit();
        Game.Instance.AssignOutfitBonuses();
    }
    public void OnHandsButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        if (Game.Instance.CurOutfit.Hands == CurrentIndex)
        {
            Game.Instance.CurOutfit.Hands = 0;
        }
        else
        {
            Game.Instance.CurOutfit.Hands = CurrentIndex;
        }

        OutfitSwitch.LoadOutfit();
        Game.Instance.AssignOutfitBonuses();
    }
    public void OnFeetButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        if (Game.Instance.CurOutfit.Feet == CurrentIndex)
        {
            Game.Instance.CurOutfit.Feet = 0;
        }
        else
        {
            Game.Instance.CurOutfit.Feet = CurrentIndex;
        }

        OutfitSwitch.LoadOutfit();
        Game.Instance.AssignOutfitBonuses();
    }


    public void OnHeadBuyButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Unlocks only when Money covers the cost: 1200 against a cost of 1000 leaves 200, and
        // with less nothing changes. The purchase stays in memory until Back, Restart or Next
        // saves it.
        if (Game.Instance.Money >= Game.Instance.OutfitList[CurrentIndex].HeadCost)
        {
            Game.Instance.Money -= Game.Instance.OutfitList[CurrentIndex].HeadCost;
            Game.Instance.OutfitList[CurrentIndex].HeadUnlocked = true;
            LoadSprites();
        }
    }

    public void OnBodyBuyButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        // Same purchase rule as the head, but LoadSprites runs again afterwards whether or not the
        // purchase went through.
        if (Game.Instance.Money >= Game.Instance.OutfitList[CurrentIndex].BodyCost)
        {
            Game.Instance.Money -= Game.Instance.OutfitList[CurrentIndex].BodyCost;
            Game.Instance.OutfitList[CurrentIndex].BodyUnlocked = true;
            LoadSprites();
        }

        LoadSprites();
    }

    public void OnHandsBuyButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        if (Game.Instance.Money >= Game.Instance.OutfitList[CurrentIndex].HandsCost)
        {
            Game.Instance.Money -= Game.Instance.OutfitList[CurrentIndex].HandsCost;
            Game.Instance.OutfitList[CurrentIndex].HandsUnlocked = true;
            LoadSprites();
        }

        LoadSprites();
    }

    public void OnFeetBuyButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        if (Game.Instance.Money >= Game.Instance.OutfitList[CurrentIndex].FeetCost)
        {
            Game.Instance.Money -= Game.Instance.OutfitList[CurrentIndex].FeetCost;
            Game.Instance.OutfitList[CurrentIndex].FeetUnlocked = true;
            LoadSprites();
        }

        LoadSprites();
    }
}
