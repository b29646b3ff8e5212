/*
 * Checks the splash, the main menu and its panels through the Play harness. Clicks name a panel
 * and its handler, Panel reads the first line of Host.Show, and the printed output shows sounds,
 * links and ads. ToMenu waits 160 frames (3.2 s) to get from the splash in scene 0 to the menu in
 * scene 1. Levels start at scene 2.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 7: the splash and the menus.</summary>
public class MenuTests : Play
{
    [Fact]
    public void SplashLoadsTheSaveFadesInAndOpensTheMenu()
    {
        // At 80 frames (1.6 s) the splash is still up, with the overlay partly faded. By 160
        // frames the menu has loaded, along with the saved money of 1250.
        Saved(("m", "1250"));
        Do("frames 80");
        Assert.Equal(0, Application.loadedLevel);
        Assert.InRange(Obj("Overlay").GetComponent<Image>().color.a, 0.5f, 0.7f);
        Do("frames 80");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1250, Game.Instance.Money);
    }

    [Fact]
    public void MainMenuPlaysMusicItsButtonsOpenPanelsAndEscapeGoesBack()
    {
        // The msc value of 0.5 sets the music volume, and the menu's music loops at that level.
        Saved(("msc", "0.5"));
        ToMenu();
        Assert.Contains("play MusicOSTOne at 0.5 (loop)", Printed);
        Assert.Contains("MenuEnemy", Screen);
        Do("click Main OnLevelButton");
        Assert.Equal("Levels", Panel);
        // Holding Escape for three frames steps back only once, from Levels to Main, because
        // GetKeyDown is true only on the first frame. The app does not quit.
        Do("hold Escape 3");
        Assert.Equal("Main", Panel);
        Assert.False(Engine.QuitRequested);
        Assert.DoesNotContain("MenuEnemy", Screen);
        Do("click Main OnOptionButton");
        Assert.Equal("Options", Panel);
        Do("press Escape", "click Main OnStoreButton");
        Assert.Equal("Store", Panel);
        Do("press Escape", "click Main OnGoogleButton");
        Assert.Contains("open market://details?id=com.example.simondemo", Printed);

        // Escape in a level returns to scene 1 with Main open, and Escape on Main asks the
        // application to quit.
        Do("click Main OnLevelButton", "click LevelButton(Clone) OnClick", "frames 1");
        Assert.Equal(2, Application.loadedLevel);
        Do("press Escape", "frames 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Main", Panel);
        Do("press Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LevelSelectLocksLevelsPastTheNextAndOpensTheOthers()
    {
        // With lvl at 3, levels 1 to 3 are open and level 4 is locked but shows a treasure. By
        // ToLevel's scene-minus-one rule, llt0's value of 5 is scene 5, which is level 4. Level 5
        // is locked.
        Saved(("lvl", "3"), ("llt0", "5"));
        ToMenu();
        Do("click Main OnLevelButton", "frames 1");
        Assert.Contains("  level 3\n", Screen);
        Assert.Contains("  level 4 locked treasure\n", Screen);
        Assert.Contains("  level 5 locked\n", Screen);
        // The button marked #4 is locked and leaves scene 1 loaded, while #3 opens scene 4, which
        // is level 3.
        Do("click LevelButton(Clone)#4 OnClick", "frames 1");
        Assert.Equal(1, Application.loadedLevel);
        Do("click LevelButton(Clone)#3 OnClick", "frames 1");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void OptionsSlidersActAtOnceAndBackSavesThem()
    {
        ToMenu();
        // The sliders act before any save: the music volume is 0.3 at once, and the sound slider
        // plays the button sound at 0.4. Back saves both values, so they survive the restart.
        Do("click Main OnOptionButton", "slide MusicSlider 0.3", "slide SoundSlider 0.4");
        Assert.Equal(0.3f, Obj("BackGroundMusic").GetComponent<AudioSource>().volume);
        Assert.Contains("play Button at 0.4", Printed);
        Do("click Options OnMusicLink", "click Options OnBackButton");
        Assert.Contains("open http://www.playonloop.com", Printed);
        Assert.Equal("Main", Panel);
        Restart();
        ToMenu();
        Assert.Equal(0.3f, Game.Instance.MusicVolume);
        Assert.Equal(0.4f, Game.Instance.SoundVolume);
    }

    [Fact]
    public void StoreBrowsesBuysWhatMoneyCoversAndWearsAndTakesOffPieces()
    {
        // With 600 money the Pirate head is not bought and can't be worn. The Knight head costs
        // 500, leaving 100, and wearing it gives DemonHealthBonus 0.125. Clicking the worn head
        // takes it off, and the bonus falls to 0.
        Saved(("m", "600"));
        ToMenu();
        Do("click Main OnStoreButton");
        Assert.Contains("text Title: Knight", Screen);
        Do("click Store OnRightButton", "click Store OnRightButton");
        Assert.Contains("text Title: Knight", Screen);
        Do("click Store OnLeftButton", "click Store OnHeadBuyButton");
        Assert.Contains("text Title: Pirate", Screen);
        Assert.Contains("text Money: 600", Screen);
        Assert.Contains("HeadBuyButton", Screen);
        Do("click Store OnHeadButton");
        Assert.Contains("StorePlayer wears own", Screen);

        Do("click Store OnLeftButton", "click Store OnHeadBuyButton", "click Store OnHeadButton");
        Assert.Contains("text Money: 100", Screen);
        Assert.Contains("HeadUseButton", Screen);
        Assert.Contains("StorePlayer wears KnightHead", Screen);
        Assert.Equal(0.125f, Game.Instance.CurOutfit.DemonHealthBonus);
        Do("click Store OnHeadButton");
        Assert.Contains("StorePlayer wears DemonHead", Screen);
        Assert.Equal(0.0f, Game.Instance.CurOutfit.DemonHealthBonus);

        Do("click Store OnBackButton");
        Restart();
        ToMenu();
        Assert.Equal(100, Game.Instance.Money);
        // The purchase is kept: OutfitList[1] has its head unlocked but not its body.
        Assert.True(Game.Instance.OutfitList[1].HeadUnlocked);
        Assert.False(Game.Instance.OutfitList[1].BodyUnlocked);
    }

    [Fact]
    public void AdAfterTheCountdownPlacesTreasureWhenFinishedAndDelaysTheNextWhenSkipped()
    {
        // With afc at 4 and LastAdCount at 0, an ad runs as the level opens. When it finishes,
        // AdFriendlyCount becomes 3 and treasure is placed in three distinct scenes, from 3 up to
        // the last.
        Saved(("afc", "4"));
        Game.LastAdCount = 0;
        ToLevel();
        Assert.Contains("ad default: Finished", Printed);
        Assert.Equal(3, Game.Instance.AdFriendlyCount);
        Assert.Equal(3, Game.Instance.LastLevelTreasure.Where(l => l >= 3 && l < Application.levelCount).Distinct().Count());
        Assert.Equal("Game", Panel);

        // A skipped ad before a restart raises AdFriendlyCount to 6, and scene 2 still reloads.
        Game.LastAdCount = 0;
        Do("ad skipped", "click Game OnRestart", "frames 3");
        Assert.Equal(6, Game.Instance.AdFriendlyCount);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void RewardBanksCappedCoinsUsesATreasureAndContinuesToTheStore()
    {
        ToMenu();
        // From the menu, the ad button leaves the Main panel open.
        Do("click Main OnAdButton");
        Assert.Equal("Main", Panel);
        // The saved 999,999,900 plus any of the four rewards, each at least 250, goes past
        // 999,999,999. So after 300 frames (6 s) the shown money stops at that cap, and one of the
        // two treasures is used up.
        Saved(("m", "999999900"), ("tc", "2"), ("ht", "t"));
        ToLevel();
        Assert.Contains("AdButton", Screen);
        Do("click Game OnAdButton");
        Assert.Equal("Reward", Panel);
        Assert.Contains(Obj("RewardAmount").GetComponent<Text>().text, new[] { "250", "500", "1,000", "5,000" });
        Do("frames 300");
        Assert.Contains("text Money: 999,999,999", Screen);
        Assert.Equal(1, Game.Instance.TreasureCount);
        // Continuing opens the Store with a Next button and no Restart button. Money and treasure
        // count both survive a restart.
        Do("click Reward OnGameContinue");
        Assert.Equal("Store", Panel);
        Assert.Contains("NextButton", Screen);
        Assert.DoesNotContain("RestartButton", Screen);

        Restart();
        ToMenu();
        Assert.Equal(999999999, Game.Instance.Money);
        Assert.Equal(1, Game.Instance.TreasureCount);
    }
}
