/*
 * Checks the thresholds and branches behind the job tests: speed bands, zone rules, water sources,
 * level-up unlocks, the low health flag, death and the win counters. It loads scenes and sends
 * commands through Jobs.Start and Jobs.Run, imported with using static.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Jobs;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class Rules {
    [Theory]
    [InlineData("1", 1, 0.33f)]       // run: 1.5 x runSpeed 11 x 0.02
    [InlineData("0.8", 2, 0.1173f)]   // walk, 0.8 included: runSpeed 11 x 0.02 x 0.8 / 1.5
    [InlineData("-1", 5, -0.0733f)]   // back: a third of runSpeed 11 x 0.02
    public void StickYPicksTheSpeedBand(string y, int animstate, float perStep) {
        // One 0.02 s step from the spawn; z is compared to 3 decimal places.
        Scene s = Run(Start(1), "stick 0 " + y, "wait 0.02");
        Assert.Equal(animstate, s.pc.animstate);
        Assert.Equal(perStep, s.pc.player.transform.position.z, 3);
    }

    [Fact]
    public void OnlyTheLevelsTargetInsideTheZoneCountsForEatingAndCollecting() {
        // The Hay1 eaten before entering the zone and the apple eaten inside it are not counted;
        // only Hay2 is, eaten before leaving.
        Scene s = Run(Start(1), "front FOOD_Hay1 food", "use", "zone in", "front FOOD_Apple food", "use");
        Run(s, "front FOOD_Hay2 food", "use", "zone out", "wait 0.1");
        Assert.Equal(1, s.pc.currentEat);
        // The plank used outside the zone stays in front; the use inside the zone collects it and
        // removes it.
        s = Run(Start(5), "front Plank1 collectQuest", "use", "zone in", "use", "wait 0.1");
        Assert.Equal("Planks 1/5 ", s.pc.TEXTINFO.text);
        Assert.True(s.inFront == null);
    }

    [Fact]
    public void RiverNeverRunsOutButABarrelDoes() {
        Scene s = Start(1);
        foreach (string target in new[] { "RIVER", "Barrel" }) {
            s.pc.waterCurrent = 0;
            Run(s, "front FOOD_" + target + " water");
            // Three uses from 0 reach 60, 20 a use; afterwards the river is still in front but the
            // barrel is gone.
            for (int i = 0; i < 3; i++) Run(s, "use", "wait 0.02");
            Assert.Equal(60, s.pc.waterCurrent);
            Assert.Equal(target == "RIVER", s.inFront != null);
        }
    }

    [Fact]
    public void LevelUpNeedsMoreThanTheThresholdUnlocksSlotsAndShowsAnAdInLevelZero() {
        // Exactly 400 is not enough at level 1.
        Scene s = Run(Start(0, 1), "xp 400", "wait 0.02");
        Assert.Equal(1, s.pc.GetPLEVEL());
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The ad is reported only on the console, so output is captured and restored before
        // asserting.
        Console.SetOut(output);
        s.pc.SetPLEVEL(4);
        // At level 4, 1001 XP unlocks one ally slot and shows an ad; at level 9, 2001 unlocks one
        // child slot.
        Run(s, "xp 1001", "wait 0.02");
        Console.SetOut(console);
        Assert.Equal(1, s.gm.playerInfo.allyAmount);
        Assert.Contains("ad: shown", output.ToString());
        s.pc.SetPLEVEL(9);
        Run(s, "xp 2001", "wait 0.02");
        Assert.Equal(1, s.gm.playerInfo.childAmount);
    }

    [Fact]
    public void LowHealthIndicatorFlagsEachLossAtOrBelowAQuarter() {
        Scene s = Start(1);
        // Both 20 and 19 are at or below a quarter of 100, and each drop sets LOW; the next frame
        // with no loss clears it.
        s.pc.healthCurrent = 20;
        Run(s, "wait 0.02");
        s.pc.healthCurrent = 19;
        Run(s, "wait 0.02");
        Assert.True(s.pc.inHp.GetBool("LOW"));
        Run(s, "wait 0.02");
        Assert.False(s.pc.inHp.GetBool("LOW"));
    }

    [Fact]
    public void DeathInTheStoryLosesTheLevel() {
        Scene s = Start(2);
        // In mode 0 death on level 2 loses the level, and health ends at 25.
        s.pc.healthCurrent = 0;
        Run(s, "wait 0.02");
        Assert.Equal(GameState.lose, s.gm.gameState);
        Assert.Equal(25, s.pc.healthCurrent);
    }

    [Fact]
    public void LevelNineToElevenActionsCountAndWin() {
        Scene s = Run(Start(9), "zone in");
        // Three uses of the field drop a PoopTile and win level 9; one torch lights its flame for
        // 1/5 on level 10; one trap wins level 11.
        for (int i = 0; i < 3; i++) Run(s, "front Field1 interactionQuest", "use", "wait 0.1");
        Assert.NotNull(GameObject.Find("PoopTile(Clone)"));
        Assert.Equal(GameState.win, s.gm.gameState);
        s = Run(Start(10), "front Torch1 interactionQuest", "use", "wait 0.02");
        Assert.True(s.inFront.GetComponent<TurnOnLight>().flame.activeSelf);
        Assert.Equal("Completed 1/5 ", s.pc.TEXTINFO.text);
        s = Run(Start(11), "front Trap interactionQuest", "use", "wait 0.02");
        Assert.Equal(GameState.win, s.gm.gameState);
    }

    [Fact]
    public void KillCountersWinTheirLevelsOnlyInTheStoryAndTheWinSavesProgress() {
        foreach (int mode in new[] { 1, 0 }) {
            Scene s = Start(14, mode);
            s.pc.SetXP(70);
            // 5 bears and then 10 wolves fill the kill counters; only mode 0 wins and saves the 70
            // XP, while mode 1 keeps playing and the cleared prefs read 0.
            for (int i = 0; i < 15; i++) s.pc.IncrementKilledBots(i < 5 ? NPCType.Bear : NPCType.Wolf);
            Run(s, "wait 0.02");
            Assert.Equal(mode == 0 ? GameState.win : GameState.playing, s.gm.gameState);
            Assert.Equal(mode == 0 ? 70 : 0, PlayerPrefs.GetInt("XP"));
        }
    }
}
