/*
 * Tests that drive a loaded Scene through text commands and then check the player controller, the
 * game manager and the saved prefs. Start clears PlayerPrefs before loading a level and mode, and
 * Run feeds commands in order, failing the test on the first one that returns a message instead of
 * null. The tests share PlayerPrefs, a PlayerPrefs.txt file and static instances such as
 * GMHZ_Show.Instance and Sounder.Instance, so the assembly attribute turns off parallel runs to
 * keep one test's state out of another.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each through the scene that the example loads.
/// </summary>
public class Jobs {
    /// <summary>
    /// Deleting every pref first means the level loads with no saved XP or level; mode defaults to
    /// 0, the mode the mission tests use.
    /// </summary>
    internal static Scene Start(int level, int mode = 0) {
        PlayerPrefs.DeleteAll();
        return Scene.Load(level, mode);
    }

    /// <summary>
    /// Do reports failure by returning text (see the hidden interact button below), so Assert.Null
    /// fails with that text; returning s lets calls chain as Run(Start(1), ...).
    /// </summary>
    internal static Scene Run(Scene s, params string[] commands) {
        foreach (string command in commands) Assert.Null(s.Do(command));
        return s;
    }

    [Fact]
    public void LevelStartsAtItsSpawnWithFullStatsSavedProgressAndItsMission() {
        // Start is not used here because XP has to be saved after the clear and before the load,
        // which is how the loaded level shows 50 XP.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("XP", 50);
        Scene s = Scene.Load(13, 0);
        Assert.Equal(s.pc.level13StartPos.position, s.pc.player.transform.position);
        Assert.All(new[] { s.pc.healthCurrent, s.pc.energyCurrent, s.pc.foodCurrent, s.pc.waterCurrent }, v => Assert.Equal(100, v));
        Assert.Equal(50, s.pc.GetXP());
        Assert.Equal(1, s.pc.GetPLEVEL());
        Assert.Equal("Deliver the honey", s.pc.TEXTMISS2.text);
        Assert.Equal(s.pc.task_aux.zonePositions[13], s.pc.task_aux.transform.position);
        Assert.False(GMHZ_Show.Instance.show_on_timer);

        // Mode 1 gives the SURVIVE mission, a hidden info text and timed ads instead.
        s = Start(0, 1);
        Assert.Equal(s.pc.stPos.position, s.pc.player.transform.position);
        Assert.Equal("SURVIVE", s.pc.TEXTMISS.text);
        Assert.False(s.pc.TEXTINFO.enabled);
        Assert.True(GMHZ_Show.Instance.show_on_timer);
    }

    [Fact]
    public void StickTurnsAndMovesTheHorseSpendingEnergyAndRestingRestoresIt() {
        Scene s = Run(Start(1), "stick 1 1", "wait 0.5");
        Transform horse = s.pc.player.transform;
        Assert.True(horse.forward.x > 0.5f && horse.position.x > 1f);
        // Running straight for 0.6 s costs exactly 1 energy (100 to 99) and raises the move
        // sound's pitch to 1.2; one idle second restores it to 100.
        Run(s, "stick 0 1", "wait 0.6");
        Assert.Equal(99, s.pc.energyCurrent);
        Assert.Equal(1.2f, s.pc.move.pitch);
        Run(s, "stick 0 0", "wait 1");
        Assert.Equal(100, s.pc.energyCurrent);
    }

    [Fact]
    public void RunButtonSprintsForFiveSeconds() {
        // The run button costs 10 energy and 5 water at once and doubles speedFocus; the 5.1 s
        // wait lands just past the five seconds, when it drops back to 1.
        Scene s = Run(Start(1), "run");
        Assert.Equal(2f, s.pc.speedFocus);
        Assert.Equal(90, s.pc.energyCurrent);
        Assert.Equal(95, s.pc.waterCurrent);
        Run(s, "wait 5.1");
        Assert.Equal(1f, s.pc.speedFocus);
    }

    [Fact]
    public void JumpButtonLaunchesTowardTrJumpOnceUntilItLands() {
        Scene s = Run(Start(1), "jump");
        Rigidbody body = s.pc.player.GetComponent<Rigidbody>();
        Assert.Equal(new Vector3(0, 4, 6), body.velocity);
        Assert.Equal(7, s.pc.animstate);
        // Velocity is zeroed so the next jump's effect can be seen: a press at 1 s does nothing,
        // and a press at 1.6 s sets (0, 4, 6) again.
        body.velocity = Vector3.zero;
        Run(s, "wait 1", "jump");
        Assert.Equal(Vector3.zero, body.velocity);
        Run(s, "wait 0.6", "jump");
        Assert.Equal(new Vector3(0, 4, 6), body.velocity);
    }

    [Fact]
    public void AttackSwipeAndBackKickHurtBotsAndAKillIsCounted() {
        // A 10-health fox is killed by one attack: the fox count becomes 1 and nothing stays in
        // front. The 30-health bear and wolf each end at 10, so swipe and back kick each deal 20.
        Scene s = Run(Start(15), "front Fox1 Bot 10", "attack", "wait 0.1");
        Assert.Equal(1, s.pc.currentFox);
        Assert.True(s.inFront == null);
        Run(s, "wait 1", "front GiantBear Bot 30", "swipe", "wait 1", "behind Wolf1 Bot 30", "back");
        Assert.Equal(10, s.inFront.GetComponent<Bot>().Health);
        Assert.Equal(10, s.inBehind.GetComponent<Bot>().Health);
    }

    [Fact]
    public void HealButtonHealsHalfWhenEnergyAndWaterPay() {
        Scene s = Start(1);
        // From 30 health, heal adds 50 (to 80) and costs 80 energy and 30 water; the second press
        // changes nothing, with energy left at 20.
        s.pc.healthCurrent = 30;
        Run(s, "heal");
        Assert.Equal(80, s.pc.healthCurrent);
        Assert.Equal(20, s.pc.energyCurrent);
        Assert.Equal(70, s.pc.waterCurrent);
        Run(s, "heal");
        Assert.Equal(80, s.pc.healthCurrent);
    }

    [Fact]
    public void UseButtonEatsWhatStandsInFrontAndShowsItsLabel() {
        // Food in front labels the interact button "Eat"; using it takes food from 100 to 110 and
        // gives 20 XP.
        Scene s = Run(Start(3), "front FOOD_Hay1 food");
        Assert.Equal("Eat", s.pc.btnFood.GetComponentInChildren<Text>().text);
        Run(s, "use");
        Assert.Equal(110, s.pc.foodCurrent);
        Assert.Equal(20, s.pc.GetXP());
        Run(s, "wait 0.1");
        Assert.False(s.pc.btnFood.activeSelf);
        // Once the button hides, use is refused with a message instead of null.
        Assert.Equal("the interact button is hidden", s.Do("use"));
        // A target tagged ally is not picked up as the collision object.
        Run(s, "front FOOD_Friend ally");
        Assert.True(s.pc.PTC.colobj == null);
    }

    [Fact]
    public void FoodAndWaterDrainAndAnEmptyStatCostsHealthAndFlashesRed() {
        // 4.1 s drains food by 2 and water by 1, and the bar shows 98/100 as 0.98.
        Scene s = Run(Start(1), "wait 4.1");
        Assert.Equal(98, s.pc.foodCurrent);
        Assert.Equal(99, s.pc.waterCurrent);
        Assert.Equal(0.98f, s.pc.barFood.fillAmount);
        // With food at 1, the next drain empties it, which costs 1 health, sets the LOW flag and
        // brightens the red fade above half alpha.
        s.pc.foodCurrent = 1;
        Run(s, "wait 4.1");
        Assert.Equal(99, s.pc.healthCurrent);
        Assert.True(s.pc.inFd.GetBool("LOW"));
        Assert.True(GameObject.Find("FadeRed").GetComponent<Image>().color.a > 0.5f);
    }

    [Fact]
    public void XpPastTheThresholdRaisesTheLevel() {
        // 401 is one past the level 1 threshold of 400; the level rises to 2 and XP resets to 0.
        Scene s = Run(Start(1), "xp 401", "wait 0.1");
        Assert.Equal(2, s.pc.GetPLEVEL());
        Assert.Equal(0, s.pc.GetXP());
        Assert.Equal("2", s.pc.counterLEVEL.text);
    }

    [Fact]
    public void DeathRespawnsAtTheSpawnInFreePlay() {
        // Mode 1, and the horse moves forward first, so the return to stPos after death can be
        // seen; 1.3 s after the Death trigger it is back with full health and playing.
        Scene s = Run(Start(1, 1), "stick 0 1", "wait 0.5", "stick 0 0");
        s.pc.healthCurrent = 0;
        Run(s, "wait 0.1");
        Assert.Equal("Death", s.pc.animator.lastTrigger);
        Assert.True(s.pc.FadeDeath.GetComponent<Image>().enabled);
        Run(s, "wait 1.3");
        Assert.Equal(s.pc.stPos.position, s.pc.player.transform.position);
        Assert.Equal(100, s.pc.healthCurrent);
        Assert.Equal(GameState.playing, s.gm.gameState);
    }

    [Fact]
    public void EatingThreeHayInTheZoneWinsLevelOneAndSavesProgressForTheNextStart() {
        Scene s = Run(Start(1), "zone in");
        // Each hay eaten in the zone gives 20 XP, so three give the 60 that the win saves to
        // PlayerPrefs.txt.
        for (int i = 0; i < 3; i++) Run(s, "front FOOD_Hay" + i + " food", "use", "wait 0.1");
        Assert.Equal(GameState.win, s.gm.gameState);
        Assert.Null(GameObject.Find("GameMenu"));
        Assert.Contains("XP=60", System.IO.File.ReadAllText("PlayerPrefs.txt"));
        // Loading without Start keeps the saved prefs, so level 2 starts with that 60 XP.
        Assert.Equal(60, Scene.Load(2, 0).pc.GetXP());
    }

    [Fact]
    public void AnimatorFollowsTheStateAndAttackPlaysItsSound() {
        // Stick y 1 triggers Run and y -1 triggers WalkBack; the attack also plays horse_attack,
        // and eating shows after just 0.02 s.
        Scene s = Run(Start(1), "stick 0 1", "wait 0.1");
        Assert.Equal("Run", s.pc.animator.lastTrigger);
        Assert.True(s.pc.move.enabled);
        Run(s, "stick 0 -1", "wait 0.1");
        Assert.Equal("WalkBack", s.pc.animator.lastTrigger);
        Run(s, "stick 0 0", "attack", "wait 0.1");
        Assert.Equal("Attack", s.pc.animator.lastTrigger);
        Assert.True(Sounder.Instance.IsPlaying("horse_attack"));
        Run(s, "wait 1", "front FOOD_Hay1 food", "use", "wait 0.02");
        Assert.Equal("Eat", s.pc.animator.lastTrigger);
    }

    [Fact]
    public void TestBreedPutsTheHorseBesideAnAllyWithAHighLevel() {
        // testbreed puts the horse 3 units to the right of the first allyScript found and sets
        // level 35 with 10 allies.
        Scene s = Run(Start(1), "testbreed");
        Assert.Equal(Object.FindObjectOfType<allyScript>().transform.position + Vector3.right * 3, s.pc.player.transform.position);
        Assert.Equal(35, s.pc.GetPLEVEL());
        Assert.Equal(10, s.gm.playerInfo.allyAmount);
    }
}
