/*
 * Each test drives the game level with text commands passed to Host.Run. It then reads UI texts,
 * object states, saved preferences and the console lines the stubs print for sounds, opened
 * addresses and scene loads. Start must run first in every test: it clears preferences and axes,
 * seeds saved values, starts the host and caches the GameManager and QuestManager it finds. A
 * "wait" command advances time, so timed effects can be checked on both sides of their limit.
 * Counting exact printed lines turns sounds and scene loads into numbers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the Level scene that example/ builds, from saved progress, and plays it through the host's commands.
public class LevelTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this writer only holds that test's output,
    /// including lines from every Start the test makes.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    GameManager game;
    QuestManager quests;

    /// <summary>
    /// Order matters: preferences are wiped and seeded before Host.Start, so the scene reads them
    /// as it starts. Every value goes in through SetFloat. A whole number such as 2 is written as
    /// "2", which GetInt can parse back; a fractional value under an integer key would not parse.
    /// </summary>
    void Start (params (string key, float value)[] saved)
    {
        Console.SetOut(output);
        // DeleteAll also rewrites the PLAYERPREFS file when one is set, so saved progress from an
        // earlier test or an earlier Start does not carry over.
        PlayerPrefs.DeleteAll();
        // Input.axes is static, so a Vertical axis held by an earlier test would otherwise keep
        // the hero moving.
        Input.axes.Clear();
        foreach ((string key, float value) in saved)
            PlayerPrefs.SetFloat(key, value);
        Host.Start();
        // These are found once; after a scene reload new instances exist, so these fields keep
        // pointing at the old ones.
        game = UnityEngine.Object.FindObjectOfType<GameManager>();
        quests = UnityEngine.Object.FindObjectOfType<QuestManager>();
    }

    /// <summary>
    /// Looked up on each use, so it follows whichever object carries the Player tag after a reload.
    /// </summary>
    static Transform Hero => GameObject.FindGameObjectWithTag("Player").transform;

    /// <summary>
    /// Compares whole lines after trimming trailing whitespace such as a carriage return, so "sound
    /// Wolf trigger" and "sound Wolf die" are counted separately.
    /// </summary>
    int Count (string line) => output.ToString().Split('\n').Count(l => l.TrimEnd() == line);

    /// <summary>
    /// The order is first target, its kill count, second target, its kill count, then the
    /// experience text; the quest tests compare arrays in this order.
    /// </summary>
    string[] QuestTexts () => new[] { quests.nameText1.text, quests.killText1.text, quests.nameText2.text, quests.killText2.text, quests.experienceText.text };

    // Shown still just before the seconds since the last call have passed, hidden just after.
    static void AssertShownFor (GameObject shown, float seconds)
    {
        // With 5 seconds this waits 4.9, then 0.2 more, 5.1 in all. An object hidden at 5 passes;
        // one hidden by 4.9, or never hidden, fails.
        Run("wait " + (seconds - 0.1f));
        Assert.True(shown.activeSelf);
        Run("wait 0.2");
        Assert.False(shown.activeSelf);
    }

    /// <summary>
    /// Commands run in the order given, so an axis set before a wait is held during that wait.
    /// </summary>
    static void Run (params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    [Fact]
    public void LevelStartShowsTheSavedProgressOrOnAFirstLaunchLevelOneAndQuestOne ()
    {
        // After DeleteAll nothing is saved, so this is the first-launch state.
        Start();
        Assert.Equal("1", game.levelText.text);
        Assert.Equal(0f, game.expSlider.fillAmount);
        Assert.Equal(new[] { "Chicken", "0 / 1", "Rabbit", "0 / 1", "500" }, QuestTexts());

        // A second Start in the same test wipes and reseeds everything, so the checks below see
        // only these values.
        Start(("Level", 2), ("CurrentExp", 250), ("Damage", 6), ("MoveSpeed", 5), ("TotalHealth", 2), ("CurrentH", 50),
            ("CurrentS", 5), ("Sound", 0.5f), ("Quest", 3), ("Killed1", 1));

        Assert.Equal("2", game.levelText.text);
        Assert.Equal(0.25f, game.expSlider.fillAmount);
        // With Damage 6, power shows 11 and damage 9-12; MoveSpeed 5 gives 210 and 105;
        // TotalHealth 2 gives 110 health, and stamina stays 100 with no TotalStamina saved.
        Assert.Equal(new[] { "11", "9-12", "210", "105", "110", "100" }, new[] { game.statPower.text, game.statDamage.text,
            game.statRunSpeed.text, game.statMoveSpeed.text, game.statHealth.text, game.statStamina.text });
        Assert.Equal("50/110", game.healthText.text);
        Assert.Equal("10/100", game.staminaText.text);
        Assert.Equal(0.5f, game.soundSlider.value);
        Assert.Equal("%50", game.soundText.text);
        // No UpgradePoints are saved, so the count is zero, shown in red with unlemIcon hidden.
        Assert.Equal("REMAINING POINTS: 0", game.statUpgradePoints.text);
        Assert.Equal(Color.red, game.statUpgradePoints.color);
        Assert.False(game.unlemIcon.activeSelf);
        // Quest 3 with Killed1 1 completes its first target, Sheep 1 / 1, which is why tick1
        // shows.
        Assert.Equal(new[] { "Sheep", "1 / 1", "Chicken", "0 / 3", "1500" }, QuestTexts());
        Assert.True(quests.tick1.activeSelf);
        Assert.Equal("Sheep", quests.icon1.sprite.name);
    }

    [Fact]
    public void EscapeOrThePauseButtonOpensAndClosesThePausePanelOnTop ()
    {
        Start();
        Run("key Escape");
        Assert.True(game.pausePanel.gameObject.activeSelf);
        // The last child of the canvas is the one drawn on top.
        Assert.Same(game.pausePanel, game.canvas.children[^1]);
        Run("call GameManager.OpenClosePause");
        Assert.False(game.pausePanel.gameObject.activeSelf);
    }

    [Fact]
    public void HealthAndStaminaChangeOverTimeWhileTheHeroWalksAndRunsUntilStaminaRunsOut ()
    {
        // Only health and stamina are saved, so both maximums are 100. In 2.5 seconds standing
        // still, health goes 50 to 51 and stamina 50 to 56.
        Start(("CurrentH", 50), ("CurrentS", 50));
        Run("wait 2.5");
        Assert.Equal("51/100", game.healthText.text);
        Assert.Equal("56/100", game.staminaText.text);

        // Walking for two seconds moves the hero to z 4.04.
        Run("axis Vertical 1", "wait 2");
        Assert.Equal("58/100", game.staminaText.text);
        Assert.Equal(4.04f, Hero.position.z, 3);

        Character character = Hero.GetComponent<Character>();
        // Running covers 4.08 units in one second, against 4.04 in two while walking, and takes
        // stamina from 58 down to 57.
        Run("call Character.Run", "wait 1");
        Assert.Equal("57/100", game.staminaText.text);
        Assert.Equal(8.12f, Hero.position.z, 3);
        Assert.True(character.motor.running);

        // Sixty more seconds of running empties stamina, which clears both running flags.
        Run("wait 60");
        Assert.False(character.run);
        Assert.False(character.motor.running);
    }

    [Fact]
    public void HittingAnAnimalShowsItsNumberAndTheEnemyBarUntilFiveSecondsOrThreeAtZero ()
    {
        Start();
        // Hit at world point 2,0,5 for 12. The flag is false here and true in the hero test. With
        // 30 and 100 the enemy bar fills to 0.3.
        Run("call GameManager.SendDamageText 2,0,5 12 1,0,0,1 false 30 100 Wolf");
        Text number = game.damageText.GetComponent<Text>();
        Assert.True(game.damageText.activeSelf);
        Assert.Equal("12", number.text);
        Assert.Equal(Color.red, number.color);
        // The stub projects x 2 to 400 + 2*100 = 600 and y 0 to 300 + (0 - 3)*100 = 0, which fits
        // a camera at x 0 and y 3.
        Assert.Equal(new Vector3(600, 0, 0), game.damageText.transform.position);
        Assert.Equal("Wolf", game.enemySliderIcon.sprite.name);
        Assert.Equal(0.3f, game.enemySlider.fillAmount);
        AssertShownFor(game.enemySliderObje, 5);

        // The bar reaches zero here, and it stays for three seconds instead of five.
        // AssertShownFor counts from this second hit.
        Run("call GameManager.SendDamageText 2,0,5 30 1,0,0,1 false 0 100 Bear");
        AssertShownFor(game.enemySliderObje, 3);
    }

    [Fact]
    public void TheHeroHitLosesHealthAndAtZeroDiesStopsAndIgnoresLaterHits ()
    {
        Start(("CurrentH", 30));
        // Health 30 minus the 20 shown gives 10.
        Run("call GameManager.SendDamageText 0,0,0 20 1,1,1,1 true 0 0 Wolf");
        Assert.Equal("20", game.damageText.GetComponent<Text>().text);
        Assert.Equal("10/100", game.healthText.text);

        // The fatal 25-point hit lands while the axis is held. Health shows 0, not -15, and the
        // unchanged z below shows the hero stopped despite the input.
        Run("axis Vertical 1", "call GameManager.SendDamageText 0,0,0 25 1,1,1,1 true 0 0 Wolf");
        Assert.Equal("0/100", game.healthText.text);
        float z = Hero.position.z;
        // The dead panel appears between 1.9 and 2.1 seconds after the death.
        Run("wait 1.9");
        Assert.False(game.deadPanel.activeSelf);
        Assert.Equal(z, Hero.position.z);
        Run("wait 0.2");
        Assert.True(game.deadPanel.activeSelf);

        Run("call GameManager.SendDamageText 0,0,0 7 1,1,1,1 true 0 0 Wolf");
        // A hit after death creates no Text reading 7 anywhere and leaves health at 0.
        Assert.DoesNotContain(Engine.objects, o => o.GetComponent<Text>()?.text == "7");
        Assert.Equal("0/100", game.healthText.text);
    }

    [Fact]
    public void TheDieEffectIsPlacedAtThePosition ()
    {
        Start();
        Run("call GameManager.SendDieEffect 3,0,4");
        // Single fails on zero or several clones, so one call makes exactly one effect.
        GameObject effect = Engine.objects.Single(o => o.name == "dieEffect(Clone)");
        Assert.True(effect.activeSelf);
        Assert.Equal(new Vector3(3, 0, 4), effect.transform.position);
    }

    [Fact]
    public void AKilledAnimalShowsTheCollectPanelForThreeSecondsAndAddsItsPoints ()
    {
        Start(("Level", 1), ("CurrentH", 20), ("CurrentS", 20));
        // 20 + 10 = 30 health and 20 + 5 = 25 stamina. A bar at 0.2 from 100 points means 500
        // fills it at level 1.
        Run("call GameManager.EnemyDeadPoints 10 5 100");
        Assert.Equal(new[] { "+10", "+5", "+100" }, new[] { game.collectHealth.text, game.collectStamina.text, game.collectExp.text });
        Assert.Equal("30/100", game.healthText.text);
        Assert.Equal("25/100", game.staminaText.text);
        Assert.Equal(0.2f, game.expSlider.fillAmount);
        AssertShownFor(game.collectPanel, 3);
    }

    [Fact]
    public void ExperienceFillsTheBarAndGainsSeveralLevelsAtOnceWithTwoPointsEach ()
    {
        Start(("Level", 1), ("CurrentH", 20));
        // 200 of 500 is 0.4, with no level-up sound.
        Run("call GameManager.AddExp 200");
        Assert.Equal(0.4f, game.expSlider.fillAmount);
        Assert.Equal(0, Count("sound levelUpSound"));

        // 2000 in all crosses two levels: 500 for level 1 and 1000 for level 2 leave 500 of 1500.
        // Two levels at two points each give 4, yet the sound plays once.
        Run("call GameManager.AddExp 1800");
        Assert.Equal("3", game.levelText.text);
        Assert.Equal(500f/1500, game.expSlider.fillAmount);
        Assert.Equal("REMAINING POINTS: 4", game.statUpgradePoints.text);
        Assert.True(game.unlemIcon.activeSelf);
        // Levelling refills health and stamina from 20 to full.
        Assert.Equal("100/100", game.healthText.text);
        Assert.Equal("100/100", game.staminaText.text);
        Assert.True(game.levelUp.activeSelf);
        Assert.Equal(1, Count("sound levelUpSound"));
        Assert.Equal(new[] { 3, 4 }, new[] { PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("UpgradePoints") });
        Assert.Equal(500, PlayerPrefs.GetFloat("CurrentExp"));
    }

    [Fact]
    public void UpgradesSpendAPointEachAndNothingAtZeroPoints ()
    {
        // Four saved points pay for one of each of the four upgrades.
        Start(("UpgradePoints", 4));
        Run("call GameManager.UpgradeHealth", "call GameManager.UpgradeStamina", "call GameManager.UpgradeMoveSpeed", "call GameManager.UpgradeDamage");
        Assert.Equal(new[] { "105", "105", "101", "202", "6", "5-7" }, new[] { game.statHealth.text, game.statStamina.text,
            game.statMoveSpeed.text, game.statRunSpeed.text, game.statPower.text, game.statDamage.text });
        Assert.Equal(6, Hero.GetComponent<Controller>().damage);
        Assert.Equal(2.02f, Hero.GetComponent<CharacterMotor>().moveSpeed);
        Assert.Equal("REMAINING POINTS: 0", game.statUpgradePoints.text);
        Assert.Equal(Color.red, game.statUpgradePoints.color);
        Assert.False(game.unlemIcon.activeSelf);
        Assert.Equal(4, Count("sound upgradeSound"));
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { "TotalHealth", "TotalStamina", "MoveSpeed", "Damage", "UpgradePoints" }.Select(PlayerPrefs.GetInt));

        // A fifth upgrade at zero points changes no text, sound count or saved value.
        Run("call GameManager.UpgradeHealth");
        Assert.Equal("105", game.statHealth.text);
        Assert.Equal(4, Count("sound upgradeSound"));
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("TotalHealth"), PlayerPrefs.GetInt("UpgradePoints") });
    }

    [Fact]
    public void PanelsOpenOnTopAndClose ()
    {
        Start();
        // Each method runs twice, opening then closing its panel. Only the minimap turns
        // minimapCam on, and every close leaves it off.
        foreach ((string method, RectTransform panel) in new[] { ("OpenCloseStats", game.statsPanel), ("OpenCloseMinimap", game.minimap),
            ("OpenCloseQuests", game.questsPanel), ("OpenCloseOptions", game.optionsPanel) })
        {
            Run("call GameManager." + method);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Same(panel, game.canvas.children[^1]);
            Assert.Equal(method == "OpenCloseMinimap", game.minimapCam.activeSelf);
            Run("call GameManager." + method);
            Assert.False(panel.gameObject.activeSelf);
            Assert.False(game.minimapCam.activeSelf);
        }
    }

    [Fact]
    public void TheSoundSliderSetsTheVolumeAndItsText ()
    {
        Start();
        // The Slider stub invokes onValueChanged on set, so volume and text change without any
        // command.
        game.soundSlider.value = 0.75f;
        Assert.Equal(0.75f, AudioListener.volume);
        Assert.Equal("%75", game.soundText.text);
    }

    [Fact]
    public void RateAndMoreOpenTheAddressTheyPass ()
    {
        Start();
        Run("call GameManager.RateMore market://details?id=hunter");
        Assert.Equal(1, Count("open market://details?id=hunter"));
    }

    [Fact]
    public void RestartSavesAndBuildsTheLevelFromTheSaveAndExitLoadsMain ()
    {
        // CameraDistance 6 puts the main camera at 0,3,-6.
        Start(("Level", 2), ("CurrentH", 40), ("CurrentS", 30), ("Sound", 0.5f), ("CameraDistance", 6), ("TimeOfDay", 20));
        Assert.Equal(new Vector3(0, 3, -6), Camera.main.transform.position);
        Run("wait 1", "call GameManager.RestartLevel");
        // The count of 2 includes the load printed when Start ran Host.Start.
        Assert.Equal(2, Count("load scene Level"));
        Assert.Equal(new[] { 6, 0.5f }, new[] { PlayerPrefs.GetFloat("CameraDistance"), PlayerPrefs.GetFloat("Sound") });
        // One second at 30 minutes a day adds 1*24/1800 ≈ 0.013 hours, so 20 becomes about 20.013.
        Assert.InRange(PlayerPrefs.GetFloat("TimeOfDay"), 20.01f, 20.02f);
        Assert.InRange(PlayerPrefs.GetFloat("CurrentH"), 40.4f, 40.5f);
        Assert.InRange(PlayerPrefs.GetFloat("CurrentS"), 32.5f, 32.6f);

        GameManager restarted = UnityEngine.Object.FindObjectOfType<GameManager>();
        Assert.NotSame(game, restarted);
        // The rebuilt scene shows whole numbers, 40 and 32, from the saved 40.4 and 32.5.
        Assert.Equal("40/100", restarted.healthText.text);
        Assert.Equal("32/100", restarted.staminaText.text);

        Run("call GameManager.Exit");
        Assert.Equal(1, Count("load scene Main"));
        Assert.True(Host.ended);
    }

    [Fact]
    public void QuestKillsOfTheTargetsCountAndBothDoneGiveTheRewardAndTheNextQuest ()
    {
        Start(("Level", 1), ("Quest", 2));
        // Wolf is not a target of quest 2, so only the Rabbit counts: 1 / 2.
        Run("call QuestManager.EnemyDead Wolf", "call QuestManager.EnemyDead Rabbit");
        Assert.Equal("1 / 2", quests.killText1.text);
        Assert.Equal("0 / 2", quests.killText2.text);
        Run("call QuestManager.EnemyDead Rabbit", "call QuestManager.EnemyDead Chicken");
        Assert.True(quests.tick1.activeSelf);
        Assert.Equal(new[] { 2, 1 }, new[] { PlayerPrefs.GetInt("Killed1"), PlayerPrefs.GetInt("Killed2") });

        // The second Chicken completes both targets. The +1000 bonus takes level 1 to 2, quest 3
        // replaces the texts, and the kill counts reset to zero.
        Run("call QuestManager.EnemyDead Chicken");
        Assert.Equal("2", game.levelText.text);
        Assert.Equal("+1000", quests.completedBonus.text);
        Assert.Equal(1, Count("sound questCompleted"));
        Assert.Equal(new[] { "Sheep", "0 / 1", "Chicken", "0 / 3", "1500" }, QuestTexts());
        Assert.False(quests.tick1.activeSelf);
        Assert.Equal(new[] { 3, 0, 0 }, new[] { "Quest", "Killed1", "Killed2" }.Select(PlayerPrefs.GetInt));
        AssertShownFor(quests.completedPanel, 5);
    }

    [Fact]
    public void QuestsPastFiftyAreFiveElephantsAndFiveRhinosFor25000 ()
    {
        Start(("Quest", 51));
        Assert.Equal(new[] { "Elephant", "0 / 5", "Rhino", "0 / 5", "25000" }, QuestTexts());
    }

    [Fact]
    public void AnimalsPlayTheirTriggerOrDieSoundByName ()
    {
        Start();
        // The three lines must add up to 3, one sound for each call, built from the name plus
        // trigger or die.
        Run("call SoundManager.PlaySound Wolf false", "call SoundManager.PlaySound Bear true", "call SoundManager.PlaySound Owl false");
        Assert.Equal(3, Count("sound Wolf trigger") + Count("sound Bear die") + Count("sound Owl trigger"));
    }

    [Fact]
    public void TheMinimapCameraLooksDownOnTheHeroEveryHalfSecond ()
    {
        Start();
        // The hero walks one second and stops before the minimap opens.
        Run("axis Vertical 1", "wait 1", "axis Vertical 0", "call GameManager.OpenCloseMinimap");
        Transform camera = game.minimapCam.transform;
        Assert.Null(camera.parent);
        Assert.Equal(new Vector3(-90, 180, 0), camera.eulerAngles);
        Assert.Equal(Hero.position, camera.position);

        Vector3 stopped = camera.position;
        // After 0.2 seconds the camera has not followed. 0.5 seconds later it has moved at least
        // 0.5 units but not past the hero.
        Run("axis Vertical 1", "wait 0.2");
        Assert.Equal(stopped, camera.position);
        Run("wait 0.5");
        Assert.InRange(camera.position.z, stopped.z + 0.5f, Hero.position.z);
    }

    [Fact]
    public void WindowsFollowThePointerComeOnTopResetAndTheMinimapToggles ()
    {
        Start();
        // Dragging puts the panel at the pointer and moves it to the top.
        Run("mouse 300 200", "call PanelDrag.Dragging questsPanel");
        Assert.Equal(new Vector3(300, 200, 0), game.questsPanel.position);
        Assert.Same(game.questsPanel, game.canvas.children[^1]);
        Run("call PanelDrag.ResetWindows");
        Assert.Equal(new Vector2(500, 300), game.questsPanel.anchoredPosition);

        // The flag opens or closes the minimap panel and its camera together.
        Run("call PanelDrag.OpenCloseMinimap true");
        Assert.True(game.minimap.gameObject.activeSelf && game.minimapCam.activeSelf);
        Run("call PanelDrag.OpenCloseMinimap false");
        Assert.False(game.minimap.gameObject.activeSelf || game.minimapCam.activeSelf);
    }
}
