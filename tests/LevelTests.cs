using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts the Level scene that example/ builds, from saved progress, and plays it through the host's commands.
public class LevelTests
{
    readonly StringWriter output = new StringWriter();
    GameManager game;
    QuestManager quests;

    void Start (params (string key, float value)[] saved)
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Input.axes.Clear();
        foreach ((string key, float value) in saved)
            PlayerPrefs.SetFloat(key, value);
        Host.Start();
        game = UnityEngine.Object.FindObjectOfType<GameManager>();
        quests = UnityEngine.Object.FindObjectOfType<QuestManager>();
    }

    static void Run (params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    [Fact]
    public void LevelStartShowsTheSavedProgress ()
    {
        Start(("Level", 2), ("CurrentExp", 250), ("Damage", 6), ("MoveSpeed", 5), ("TotalHealth", 2), ("CurrentH", 50),
            ("CurrentS", 5), ("Sound", 0.5f), ("Quest", 3), ("Killed1", 1));

        Assert.Equal("2", game.levelText.text);
        Assert.Equal(0.25f, game.expSlider.fillAmount);
        Assert.Equal(new[] { "11", "9-12", "210", "105", "110", "100" }, new[] { game.statPower.text, game.statDamage.text,
            game.statRunSpeed.text, game.statMoveSpeed.text, game.statHealth.text, game.statStamina.text });
        Assert.Equal("50/110", game.healthText.text);
        Assert.Equal("10/100", game.staminaText.text);
        Assert.Equal(0.5f, game.soundSlider.value);
        Assert.Equal("%50", game.soundText.text);
        Assert.Equal("REMAINING POINTS: 0", game.statUpgradePoints.text);
        Assert.Equal(Color.red, game.statUpgradePoints.color);
        Assert.False(game.unlemIcon.activeSelf);
        Assert.Equal(new[] { "Sheep", "1 / 1", "Chicken", "0 / 3", "1500" }, new[] { quests.nameText1.text, quests.killText1.text,
            quests.nameText2.text, quests.killText2.text, quests.experienceText.text });
        Assert.True(quests.tick1.activeSelf);
        Assert.Equal("Sheep", quests.icon1.sprite.name);
    }
}
