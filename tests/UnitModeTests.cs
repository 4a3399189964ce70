/*
 * Builds the unit-spawning mode by hand in StartMode, which first saves the given coins and level
 * 3, then runs one frame. The tests check the starting coins and enemies, unit purchases and their
 * cap, and the coin and rank display along with what gets saved. They also check the team health
 * text and the delayed loss when the base is attacked. The loss panel from the latest StartMode is
 * kept in a field for that last check.
 */
using System.Linq;
using ConsoliDLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The unit-spawning mode's scene, as the engine would load it: units carry a Rigidbody
/// and enemies a Collider, so that the tests can find them.</summary>
public class UnitModeTests : SceneTest
{
    GameObject loosePanel;

    singletonShare StartMode(int savedCoins)
    {
        // The save is written before the mode is created, so the mode's start reads these coins.
        SaveData.Instance = new SaveData { Coins = savedCoins, Level = 3 };
        GSF_SaveLoad.SaveProgress();
        var game = new GameObject("game").AddComponent<GameManager>();
        loosePanel = new GameObject("loose");
        loosePanel.SetActive(false);
        game.loosePanels = new[] { loosePanel };
        var mode = new GameObject("mode").AddComponent<singletonShare>();
        mode.units = Enumerable.Range(0, 9).Select(i => Loop.Prefab(new GameObject("unit" + i))).ToArray();
        foreach (GameObject unit in mode.units) unit.AddComponent<Rigidbody>();
        mode.enemyArray = Enumerable.Range(0, 9).Select(i => Loop.Prefab(new GameObject("enemy" + i))).ToArray();
        foreach (GameObject enemy in mode.enemyArray) enemy.AddComponent<Collider>();
        mode.unitButtons = Enumerable.Range(0, 9).Select(i => new GameObject("button").AddComponent<Button>()).ToArray();
        mode.enemySpawnPoints = Enumerable.Range(0, 4).Select(i => new GameObject("point").transform).ToArray();
        // The four spawn points sit at x 0, 10, 20 and 30. With enemyCount 3, only the first three
        // receive an enemy.
        for (int i = 0; i < 4; i++) mode.enemySpawnPoints[i].position = new Vector3(10 * i, 50, 0);
        mode.enemyCount = 3;
        mode.spawnPoint = new GameObject("spawn").transform;
        mode.timer = new GameObject("timer");
        mode.timerAudio = new GameObject("timerAudio");
        mode.spawnAudio = new GameObject("audio").AddComponent<AudioSource>();
        mode.userCountText = NewText();
        mode.coinText = NewText();
        mode.levelCoinsText = NewText();
        mode.rankDisplay = NewText();
        mode.teamHealthPerc = NewText();
        mode.teamHealthPerc.gameObject.AddComponent<Animator>();
        // This frame runs the mode's start, after which share1 and the coin texts are set.
        Loop.Frame();
        return mode;
    }

    static Text NewText() => new GameObject("text").AddComponent<Text>();

    [Fact]
    public void StartTakesTheSavedCoinsAndPlacesTheEnemies()
    {
        singletonShare mode = StartMode(800);
        Assert.Same(mode, singletonShare.share1);
        // Saved coins of 800 start as 800, with the level tally at 0. Saved coins of 100 start at
        // 500.
        Assert.Equal(800, mode.coinAmount);
        Assert.Equal("800", mode.coinText.text);
        Assert.Equal("0", mode.levelCoinsText.text);
        Assert.All(mode.unitButtons, b => Assert.True(b.interactable));
        // Level 3 of 50 gives weight only to the first enemy.
        var enemies = Object.FindObjectsOfType<Collider>().Select(c => c.gameObject).ToList();
        Assert.Equal(new[] { 0f, 10f, 20f }, enemies.Select(e => e.transform.position.x));
        Assert.All(enemies, e => Assert.Equal("enemy0", e.name));

        Loop.Clear();
        Assert.Equal(500, StartMode(100).coinAmount);
    }

    [Fact]
    public void SpawnUnitPaysForAtMostTwentyFive()
    {
        singletonShare mode = StartMode(300);
        // With 300 coins, unit 8 cannot be bought. Unit 1 costs 150 and leaves 150, at which unit
        // 3 spawns nothing and button 5 is off.
        Assert.False(mode.unitButtons[8].interactable);
        mode.spawnUnit(1);
        Assert.Equal(150, mode.coinAmount);
        Assert.Single(Object.FindObjectsOfType<Rigidbody>());
        Assert.False(mode.timer.activeSelf);
        Assert.False(mode.unitButtons[5].interactable);

        mode.spawnUnit(3);
        Assert.Equal(150, mode.coinAmount);
        Assert.Single(Object.FindObjectsOfType<Rigidbody>());

        // Given 10000 coins, thirty more spawns stop at 25 units in all, counting the first
        // purchase.
        mode.setCoins(10000, false);
        for (int i = 0; i < 30; i++) mode.spawnUnit(0);
        Assert.Equal(25, Object.FindObjectsOfType<Rigidbody>().Length);
    }

    [Fact]
    public void SetCoinsCountsTheLevelTallyOnlyOnLevel()
    {
        singletonShare mode = StartMode(300);
        // Only the on-level 40 goes into the level tally, but both changes reach the total: 300
        // plus 40 minus 100 makes 240. At 240, button 3 is off while button 7 is on.
        mode.setCoins(40, true);
        mode.setCoins(-100, false);
        Assert.Equal("40", mode.levelCoinsText.text);
        Assert.Equal("240", mode.coinText.text);
        Assert.False(mode.unitButtons[3].interactable);
        Assert.True(mode.unitButtons[7].interactable);
    }

    [Fact]
    public void RankAndCoinsAreShownAndSaved()
    {
        singletonShare mode = StartMode(800);
        mode.setCoins(40, true);
        // rankCal(2) shows 60 and saves the 840 coins. After unit 1 is bought for 150, coinCal
        // saves 690.
        mode.rankCal(2);
        Assert.Equal("60", mode.rankDisplay.text);
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(840, SaveData.Instance.Coins);

        mode.spawnUnit(1);
        mode.coinCal();
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(690, SaveData.Instance.Coins);
    }

    [Fact]
    public void TeamHealthAndCounts()
    {
        singletonShare mode = StartMode(800);
        var animator = mode.teamHealthPerc.GetComponent<Animator>();
        // A quarter shows in red with the popexit trigger. A value of 1.5 is shown as 100 % with
        // pop.
        mode.setTeamHealth(0.25f);
        Assert.Equal(" <color=#ff0000ff>25 % </color>", mode.teamHealthPerc.text);
        Assert.Equal("popexit", animator.triggers.Last());
        mode.setTeamHealth(1.5f);
        Assert.Equal("100 %", mode.teamHealthPerc.text);
        Assert.Equal("pop", animator.triggers.Last());
        mode.setTeamCounts(3, 4);
        Assert.Equal("3 : 4", mode.userCountText.text);
    }

    [Fact]
    public void BaseAttackedBeforeAnyUnitLosesFiveSecondsLater()
    {
        singletonShare mode = StartMode(800);
        // With no unit out, an attack disables every button and hides the health text. The loss
        // panel then shows between 4.9 and 5.1 seconds.
        mode.enemyAttackBase();
        Assert.All(mode.unitButtons, b => Assert.False(b.interactable));
        Assert.False(mode.teamHealthPerc.gameObject.activeSelf);
        Loop.Run(4.9f);
        Assert.False(loosePanel.activeSelf);
        Loop.Run(0.2f);
        Assert.True(loosePanel.activeSelf);

        Loop.Clear();
        mode = StartMode(800);
        // Once a unit has spawned, the same attack keeps the health text visible, and no loss
        // comes after 6 seconds.
        mode.spawnUnit(0);
        mode.enemyAttackBase();
        Loop.Run(6);
        Assert.True(mode.teamHealthPerc.gameObject.activeSelf);
        Assert.False(loosePanel.activeSelf);
    }
}
