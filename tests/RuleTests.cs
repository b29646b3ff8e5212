/*
 * Checks the rules that the level and menu tests rely on: the save's encoding and rejection of
 * damaged data, exact prices, toggle plates, bumps and stomps, target choice and what stops a
 * shot. Each test drives the game through the Play harness and asserts the numbers the game
 * produces.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void SaveDataRoundTripsThroughItsEncodingAndRejectsABrokenSave()
    {
        SaveData.SetInt("m", 5);
        SaveData.SetFloat("snd", 0.5f);
        SaveData.SetString("e", "");
        SaveData.Save();
        // The whole save is one digit string under key 0, whose first six digits give the length
        // of the rest.
        string code = PlayerPrefs.GetString("0");
        Assert.Matches("^[0-9]+$", code);
        Assert.Equal(code.Length - 6, int.Parse(code.Substring(0, 6)));

        Restart();
        // After the restart, Load keeps the 9 set since, while snd and the empty string e come
        // back from the file.
        SaveData.SetInt("m", 9);
        SaveData.Load();
        Assert.Equal(9, SaveData.GetInt("m", 0));
        Assert.Equal(0.5f, SaveData.GetFloat("snd", 1));
        Assert.Equal("", SaveData.GetString("e"));

        // Cutting three digits off the code makes Load drop the saved values, so snd reads null.
        PlayerPrefs.SetString("0", code.Substring(0, code.Length - 3));
        SaveData.Load();
        Assert.Null(SaveData.GetString("snd"));

        // A value containing a colon doesn't come back after a save and restart.
        SaveData.SetString("k", "a:b");
        SaveData.Save();
        Restart();
        SaveData.Load();
        Assert.Null(SaveData.GetString("k"));
    }

    [Fact]
    public void StoreSellsAPieceForExactlyItsCostAndNotForOneCoinLess()
    {
        // 499 is one coin short of the body's price of 500. At exactly 500 the purchase goes
        // through and leaves 0.
        Saved(("m", "499"));
        ToMenu();
        Do("click Main OnStoreButton", "click Store OnBodyBuyButton");
        Assert.False(Game.Instance.OutfitList[1].BodyUnlocked);
        Game.Instance.Money = 500;
        Do("click Store OnBodyBuyButton");
        Assert.True(Game.Instance.OutfitList[1].BodyUnlocked);
        Assert.Equal(0, Game.Instance.Money);
        Assert.Contains("BodyUseButton", Screen);
    }

    [Fact]
    public void TogglePlateKeepsItsDoorOpenAfterTheWeightLeaves()
    {
        ToLevel();
        // With Toggle on, the plate keeps the door open 300 frames (6 s) after the body leaves,
        // well past the plain plate's reset.
        Obj("Plate").GetComponent<WeightedTrigger>().Toggle = true;
        Place("Human1", 3.5f);
        Do("frames 55");
        Place("Human1", -2);
        Do("frames 300");
        Assert.Contains("Door OPENED", Screen);
    }

    [Fact]
    public void BumpFromBehindDoublesAndStunsAndAStompDeals1000AndShakesTheCamera()
    {
        ToLevel();
        Entity human = Ent("Human1");
        human.Health = 100;
        // Walking into the human's back deals double the front bump's 20, so 100 drops to 60. The
        // human is stunned and the player is unhurt.
        Place("Player", -0.5f);
        Do("hold LeftArrow 30");
        Assert.Equal(60, human.Health);
        Assert.True(human.stunTime > 0);
        Assert.Equal(100, Ent("Player").Health);

        Do("frames 60");
        Vector3 home = Game.Instance.Camera3D.transform.position;
        // Dropped from y 0 onto the human, the player stomps for 1000: 60 - 1000 = -940. The
        // camera shakes and is back home within 20 frames.
        Place("Player", human.transform.position.x, 0);
        for (int i = 0; i < 60 && human.Health > 0; i++)
            Do("frames 1");
        Assert.Equal(-940, human.Health);
        Assert.NotEqual(home, Game.Instance.Camera3D.transform.position);
        Do("frames 20");
        Assert.Equal(home, Game.Instance.Camera3D.transform.position);
    }

    [Fact]
    public void HumanTargetsTheNearestLivingPlayerOrZombieInFrontAndInSight()
    {
        ToLevel();
        Entity human = Ent("Human1"), player = Ent("Player"), zombie = Ent("Zombie");
        // There is no target at first. With the player at x -4 the player is chosen, and a zombie
        // at -3, nearer, wins instead. A zombie in the dark is skipped, and Human2 at -3 is not
        // chosen. At x 0, or with no health, the player isn't chosen.
        Assert.Null(Game.Instance.FindTarget(human));
        player.transform.position = new Vector3(-4, -3, 0);
        Assert.Same(player, Game.Instance.FindTarget(human));
        zombie.transform.position = new Vector3(-3, -3, 0);
        Assert.Same(zombie, Game.Instance.FindTarget(human));
        zombie.inDark = true;
        Obj("Human2").transform.position = new Vector3(-3, -3, 0);
        Assert.Same(player, Game.Instance.FindTarget(human));
        player.transform.position = new Vector3(0, -3, 0);
        Assert.Null(Game.Instance.FindTarget(human));
        player.transform.position = new Vector3(-4, -3, 0);
        player.Health = 0;
        Assert.Null(Game.Instance.FindTarget(human));
    }

    [Fact]
    public void ShotDealsAFifthToAZombieAndAWallInBetweenStopsIt()
    {
        ToLevel();
        Entity zombie = Ent("Zombie");
        Place("Zombie", -4);
        // Speed 0 keeps the zombie at x -4, so Human1 shoots it for 55 frames and leaves it at 58.
        zombie.Speed = 0;
        Do("frames 55");
        Assert.Equal(58, zombie.Health);

        // At x 4.5, Human2 is alerted, but a wall between them stops its shots from reaching the
        // player.
        Place("Player", 4.5f);
        Do("frames 55");
        Assert.Equal("AlertHuman", LayerMask.LayerToName(Obj("Human2").layer));
        Assert.Equal(100, Ent("Player").Health);
    }
}
