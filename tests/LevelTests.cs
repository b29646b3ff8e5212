/*
 * Runs level scene 2 through the Play harness and checks the game by what it prints, what
 * Host.Show lists and the state of named objects. Each test starts afresh, often from a save
 * written by Saved. It then moves bodies with Place and feeds keys and frame counts through Do. At
 * 0.02 s a frame, frame counts are time: 55 frames is 1.1 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8 to 20: playing a level, and the save.</summary>
public class LevelTests : Play
{
    [Fact]
    public void PlayerWalksAndJumpsOnlyFromTheGroundUpThroughAPlatform()
    {
        ToLevel();
        // After 52 frames of walking the player must end between x -10.5 and -10, so a change to
        // walking speed or start point moves this range.
        Do("hold RightArrow 52");
        Assert.InRange(At("Player").x, -10.5f, -10.0f);
        // Top is read 35 frames (0.7 s) after the jump key first goes down.
        Do("hold UpArrow 10", "frames 25");
        float top = At("Player").y;
        // Holding W in mid-air must not lift the body more than 0.1 above top, so no new jump
        // starts off the ground.
        Do("hold W 5");
        Assert.True(At("Player").y < top + 0.1f);
        Do("frames 40");
        // After landing, the body rests at y -1.2, on the platform it passed up through.
        Assert.Equal(-1.2f, At("Player").y, 2);
        // Walking left off the platform drops the body back to y -3, the ground height that Place
        // also uses by default.
        Do("hold A 60", "frames 40");
        Assert.True(At("Player").x < -11.5f);
        Assert.Equal(-3.0f, At("Player").y, 2);
    }

    [Fact]
    public void HumanShootsThePlayerItFacesAndABumpHurtsBoth()
    {
        ToLevel();
        // With the player at x -4, Human1 sees it. Within 55 frames one shot lands, taking 100 to
        // 90, and Human1 moves to the AlertHuman layer.
        Place("Player", -4);
        Do("frames 55");
        Assert.Contains("play Shoot", Printed);
        Assert.Equal(90, Ent("Player").Health);
        Assert.Equal("AlertHuman", LayerMask.LayerToName(Obj("Human1").layer));
        // Walking right bumps into the human, which drops to 20, while the player loses 5 more (90
        // to 85).
        Do("hold RightArrow 30");
        Assert.Equal(20, Ent("Human1").Health);
        Assert.Equal(85, Ent("Player").Health);
    }

    [Fact]
    public void KilledHumanRisesAsAZombieThatPatrolsPowersUpAndDies()
    {
        // With h set to 1 in the save, the risen zombie's MaxHealth is expected to be 67.5.
        Saved(("h", "1"));
        ToLevel();
        // The kill is credited to the player, and two frames later Human1 is on the Zombie layer.
        Ent("Human1").DoDamage(Ent("Player"), 1000);
        Do("frames 2");
        Assert.Equal("Zombie", LayerMask.LayerToName(Obj("Human1").layer));
        Assert.Equal(67.5f, Ent("Human1").MaxHealth);
        Assert.Contains("play Brains", Printed);

        Entity zombie = Ent("Zombie");
        float facing = zombie.Facing.x;
        bool turned = false;
        // Within 40 frames (0.8 s) the level's own zombie must turn at least once while staying
        // between x 12.75 and 15.
        for (int i = 0; i < 40; i++)
        {
            Do("frames 1");
            turned |= zombie.Facing.x != facing;
        }
        Assert.True(turned);
        Assert.InRange(zombie.transform.position.x, 12.75f, 15);

        // Human1 is put 0.3 to the left of the other zombie. Zombie bodies don't meet each other
        // (LayerMask.BodiesMeet), so one passes the other and the sign of their x difference
        // flips. Neither loses health, even though Attack is 15.
        Place("Human1", zombie.transform.position.x - 0.3f);
        Assert.Equal(15, zombie.Attack);
        float side = At("Human1").x - zombie.transform.position.x;
        bool crossed = false;
        for (int i = 0; i < 60; i++)
        {
            Do("frames 1");
            crossed |= (At("Human1").x - zombie.transform.position.x) * side < 0;
        }
        Assert.True(crossed);
        Assert.Equal(67.5f, Ent("Human1").Health);
        Assert.Equal(67.5f, zombie.Health);
        // A null attacker still kills. On the Dead layer the body meets nothing, and 50 frames
        // later index 2 of Humans is cleared. Across both deaths, only one printed line may start
        // with play Die.
        zombie.DoDamage(null, 1000);
        Do("frames 2");
        Assert.Equal("Dead", LayerMask.LayerToName(zombie.gameObject.layer));
        Do("frames 50");
        Assert.True(Game.Instance.Humans[2] == null);
        Assert.Single(Printed.Split('\n'), line => line.StartsWith("play Die"));
    }

    [Fact]
    public void PlayerEntersAZombieDrivesItAndComesBackWhenItDies()
    {
        ToLevel();
        // At x 11.6, after 20 frames, the action menu offers EnterZombie.
        Place("Player", 11.6f);
        Do("frames 20");
        Assert.Contains("ActionMenu EnterZombie", Screen);
        // Entering hands input to the zombie: the player's own controls turn off and the zombie's
        // player sprite shows.
        Do("press Space", "frames 2");
        Assert.False(Obj("Player").GetComponent<PlayerControls>().enabled);
        Assert.True(Obj("PlayerZombieSprite").GetComponent<SpriteRenderer>().enabled);
        Entity zombie = Ent("Zombie");
        Do("hold RightArrow 10");
        Assert.Equal(1, zombie.Facing.x);
        Do("frames 1", "hold LeftArrow 10", "frames 1");
        Assert.Equal(-1, zombie.Facing.x);
        float x = zombie.transform.position.x;
        // With no key held for 30 frames, the driven zombie stays put, unlike the patrolling one
        // in the test above.
        Do("frames 30");
        Assert.Equal(x, zombie.transform.position.x);

        // When the driven zombie dies, the player's controls come back. Twenty frames later the
        // player stands at the zombie's x, to one decimal, with health 100.
        zombie.DoDamage(null, 1000);
        Do("frames 2");
        Assert.Equal("Dead", LayerMask.LayerToName(zombie.gameObject.layer));
        Assert.True(Obj("Player").GetComponent<PlayerControls>().enabled);
        Do("frames 20");
        Assert.Equal(zombie.transform.position.x, At("Player").x, 1);
        Assert.Equal(100, Ent("Player").Health);
    }

    [Fact]
    public void PortalTeleportsToItsLinkAndBothRestFiveSeconds()
    {
        ToLevel();
        // Ten frames right from x 0 reach the portal, and Space moves the player to its link,
        // between x 7 and 8, in one frame.
        Place("Player", 0);
        Do("hold RightArrow 10");
        Assert.Contains("ActionMenu EnterPortal", Screen);
        Do("press Space", "frames 1");
        Assert.InRange(At("Player").x, 7, 8);
        Assert.Contains("play Teleport", Printed);
        // Both portals rest five seconds, which is 250 frames. At 200 frames Space does nothing,
        // but after 200 + 1 + 60 = 261 frames (5.22 s) it sends the player back near x 1.
        Do("frames 200", "press Space", "frames 1");
        Assert.InRange(At("Player").x, 7, 8);
        Do("frames 60", "press Space", "frames 1");
        Assert.InRange(At("Player").x, 0.5f, 1.5f);
    }

    [Fact]
    public void PlayerHalfPressesAPlateAndABodyOpensTheDoorUntilTheResetTime()
    {
        ToLevel();
        // At x 3.9 the player only half presses the plate: the door stays at height 5 and the fill
        // turns yellow.
        Place("Player", 3.9f);
        Do("frames 30");
        Assert.Contains("Door CLOSED, height 5.00", Screen);
        Assert.Equal(Color.yellow.g, Obj("Fill").GetComponent<SpriteRenderer>().color.g);
        // With Human1 on the plate as well, the door opens to height 0.5 within 55 frames.
        Place("Human1", 3.0f);
        Do("frames 55");
        Assert.Contains("Door OPENED, height 0.50", Screen);
        // Counting Place's two frames, the door is still open 92 frames (1.84 s) after the body
        // leaves and closed at 162 frames (3.24 s), so the reset time lies between those two.
        Place("Human1", -2);
        Do("frames 90");
        Assert.Contains("Door OPENED", Screen);
        Do("frames 70");
        Assert.Contains("Door CLOSED, height 5.00", Screen);
    }

    [Fact]
    public void HumanDoesNotSeeThePlayerInADarkZone()
    {
        ToLevel();
        // At x -6 the player is in the dark: 100 frames (2 s) pass with no shot. Then 40 frames of
        // walking right reach the light, and Human1 turns to AlertHuman.
        Place("Player", -6);
        Do("frames 100");
        Assert.Contains("Player at (-6.00, -3.00) health 100/100, Player, in the dark", Screen);
        Assert.DoesNotContain("play Shoot", Printed);
        Do("hold RightArrow 40");
        Assert.False(Ent("Player").inDark);
        Assert.Equal("AlertHuman", LayerMask.LayerToName(Obj("Human1").layer));
    }

    [Fact]
    public void TreasureLevelSpawnsItsTreasureAndPickingItUpCountsAndSaves()
    {
        // With tc at 2 and llt1 at 2, the level lists a Treasure. Putting the player on it at
        // (-10, -1.2) picks it up at once: a laugh plays, the count shows 3 and the treasure is
        // gone.
        Saved(("tc", "2"), ("llt1", "2"));
        ToLevel();
        Assert.Contains("  Treasure\n", Screen);
        Place("Player", -10, -1.2f);
        Assert.Contains("play DemonLaugh", Printed);
        Assert.Contains("text TreasureCount: x3", Screen);
        Assert.DoesNotContain("  Treasure\n", Screen);
        // After a restart, the count 3 and the entry -1 in LastLevelTreasure[1] come back from the
        // save, and no treasure is placed again.
        Restart();
        ToLevel();
        Assert.Equal(3, Game.Instance.TreasureCount);
        Assert.Equal(-1, Game.Instance.LastLevelTreasure[1]);
        Assert.DoesNotContain("  Treasure\n", Screen);
    }

    [Fact]
    public void TutorialHintShowsWhileThePlayerStandsInItsTrigger()
    {
        ToLevel();
        // The hint shows while the player stands in its trigger at the start and is gone after 40
        // frames of walking right.
        Assert.Contains("text Hint: Arrows walk", Screen);
        Do("hold RightArrow 40");
        Assert.DoesNotContain("text Hint", Screen);
    }

    [Fact]
    public void LevelIsWonWithNoHumanLeftLostOnDeathAndLeftByExit()
    {
        ToLevel();
        // Killing both humans wins the level within three frames and raises lvl in the save to 2.
        Ent("Human1").DoDamage(null, 1000);
        Ent("Human2").DoDamage(null, 1000);
        Do("frames 3");
        Assert.Contains("NextWindow", Screen);
        Assert.Equal(2, SaveData.GetInt("lvl", 1));
        Do("press Return", "frames 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Levels", Panel);

        // This second round is lost: the player's death opens TryAgainWindow, Return restarts with
        // health 100, and OnExit leaves to the Levels panel.
        Do("click LevelButton(Clone) OnClick", "frames 3");
        Ent("Player").DoDamage(null, 1000);
        Do("frames 2");
        Assert.Contains("TryAgainWindow", Screen);
        Do("press Return", "frames 2");
        Assert.Equal(100, Ent("Player").Health);
        Do("click Game OnExit", "frames 2");
        Assert.Equal("Levels", Panel);
    }

    [Fact]
    public void HealthBarFollowsItsEntityAndShowsItsHealth()
    {
        ToLevel();
        Entity human = Ent("Human1");
        Assert.Equal(-153.6f, human.HealthBar.transform.localPosition.x, 2);
        Assert.Equal(-230.4f, human.HealthBar.transform.localPosition.y, 2);
        // If fill is health over maximum, 0.75 after 10 damage from full means a maximum of 40 (30
        // / 40). The player's bar follows 80 above its body.
        human.DoDamage(null, 10);
        Do("frames 1");
        Assert.Equal(0.75f, human.uiHealthBar.Fill.fillAmount);
        Assert.Equal(80, Ent("Player").HealthBar.GetComponent<Follow>().offset.y);
    }

    [Fact]
    public void SoundsPlayAtTheSetVolumeAndTheDoorSoundLoopsWhileItMoves()
    {
        // With snd at 0.4, the plate click and the door sound both play at 0.4. DoorOpen loops
        // while the door moves and is stopped within 57 frames, once it has finished.
        Saved(("snd", "0.4"));
        ToLevel();
        Place("Human1", 3.5f);
        Do("frames 2");
        Assert.Contains("play ClickDown at 0.4", Printed);
        Assert.Contains("play DoorOpen at 0.4 (loop)", Printed);
        Assert.DoesNotContain("stop DoorOpen", Printed);
        Do("frames 55");
        Assert.Contains("stop DoorOpen", Printed);
    }

    [Fact]
    public void SaveSurvivesARestartAndASaveFromAnotherDeviceIsIgnored()
    {
        // Money set directly through SaveData comes back after a restart. A save written while
        // DeviceId held another value is ignored on load, so Money reads 0.
        SaveData.SetInt("m", 77);
        SaveData.Save();
        Restart();
        ToMenu();
        Assert.Equal(77, Game.Instance.Money);

        string device = Engine.DeviceId;
        Engine.DeviceId = "another";
        SaveData.Save();
        Engine.DeviceId = device;
        Restart();
        ToMenu();
        Assert.Equal(0, Game.Instance.Money);
    }
}
