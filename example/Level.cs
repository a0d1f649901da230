// The Level scene built in code, as Unity's scene file would build it: every object that a script's
// field names, wired to it; the panels that open on demand, the minimap and its camera start closed.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// All 21 names give SoundManager a trigger clip and a die clip each; only the first 16, Bear
    /// to Zebra, become quest sprites.
    /// </summary>
    static readonly string[] animals = { "Bear", "Boar", "Chicken", "Cow", "Crocodile", "Elephant", "Fox", "Goat", "Hippo",
        "Pig", "Rabbit", "Rhino", "Sheep", "Stag", "Wolf", "Zebra", "Crow", "Eagle", "Owl", "Pigeon", "Sparrow" };

    public static void Build ()
    {
        // The Player tag is how CameraBack finds the hero to follow.
        GameObject hero = new GameObject("Hero") { tag = "Player" };
        hero.AddComponent<Controller>();
        hero.AddComponent<Character>().motor = hero.AddComponent<CharacterMotor>();
        GameObject minimapCam = new GameObject("minimapCam");
        minimapCam.transform.SetParent(hero.transform);
        minimapCam.AddComponent<Camera>();
        minimapCam.AddComponent<Minimap>();

        GameObject mainCamera = new GameObject("MainCamera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraBack>();
        new GameObject("Sky").AddComponent<TOD_Time>();

        GameObject managers = new GameObject("GameManager");
        managers.AddComponent<AudioSource>();
        GameManager game = managers.AddComponent<GameManager>();
        QuestManager quests = managers.AddComponent<QuestManager>();
        SoundManager sounds = managers.AddComponent<SoundManager>();
        PanelDrag drag = managers.AddComponent<PanelDrag>();

        Transform canvas = Ui("Canvas", null).transform;
        game.canvas = canvas;
        game.minimapCam = minimapCam;
        // Order matters: later Wire calls read objects made by earlier ones, so enemySliderObje,
        // statsPanel, collectPanel and optionsPanel must be set before the calls that use them as
        // parents.
        Wire(game, canvas, "healthSlider", "healthText", "staminaSlider", "staminaText", "expSlider", "levelText", "enemySliderObje",
            "damageText", "statsPanel", "collectPanel", "minimap", "unlemIcon", "deadPanel", "optionsPanel", "questsPanel",
            "pausePanel", "levelUp", "dieEffect");
        Wire(game, game.enemySliderObje.transform, "enemySliderIcon", "enemySlider");
        // damageText is a GameObject field, so Wire left it with only a RectTransform; the Text is
        // added here so the host can show it.
        game.damageText.AddComponent<Text>();
        Wire(game, game.statsPanel, "statUpgradePoints", "statPower", "statDamage", "statRunSpeed", "statMoveSpeed", "statHealth", "statStamina");
        Wire(game, game.collectPanel.transform, "collectHealth", "collectStamina", "collectExp");
        Wire(game, game.optionsPanel, "soundText", "soundSlider");
        // Setting the slider's value now calls GameManager.SetSound with the new value.
        game.soundSlider.onValueChanged = game.SetSound;
        game.upgradeSound = new AudioClip("upgradeSound");
        game.levelUpSound = new AudioClip("levelUpSound");

        Wire(quests, canvas, "completedPanel");
        Wire(quests, quests.completedPanel.transform, "completedBonus");
        Wire(quests, game.questsPanel, "questPanel");
        Wire(quests, quests.questPanel.transform, "experienceText", "nameText1", "killText1", "tick1", "icon1", "nameText2", "killText2", "tick2", "icon2");
        quests.characterImages = animals.Take(16).Select(a => new Sprite(a)).ToArray();
        quests.questCompleted = new AudioClip("questCompleted");

        sounds.trigger = animals.Select(a => new AudioClip(a + " trigger")).ToArray();
        sounds.die = animals.Select(a => new AudioClip(a + " die")).ToArray();

        drag.rects = new[] { game.statsPanel, game.minimap, game.questsPanel, game.optionsPanel };
        drag.movers = drag.rects;
        drag.minimap = game.minimap.gameObject;
        drag.minimapCam = minimapCam;
        for (int i = 0; i < drag.rects.Length; i++)
            drag.rects[i].anchoredPosition = new Vector2(200*i + 100, 300);

        // Deactivated before the first frame, so scripts on these objects, such as the minimap
        // camera's Minimap, get no Awake or Start until something activates them.
        foreach (GameObject closed in new[] { game.enemySliderObje, game.damageText, game.collectPanel, game.deadPanel, game.levelUp,
            game.dieEffect, quests.completedPanel, game.pausePanel.gameObject, minimapCam }.Concat(drag.rects.Select(r => r.gameObject)))
            closed.SetActive(false);
    }

    // Each named field of the script gets a UI object of that name under parent, holding the field's component.
    static void Wire (MonoBehaviour script, Transform parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            // Only public instance fields are found, so each name must match such a field of the
            // script's class exactly.
            System.Reflection.FieldInfo info = script.GetType().GetField(field);
            GameObject ui = Ui(field, parent);
            // A GameObject field gets the object itself; a RectTransform or Transform field gets
            // the one the object already has, and any other type, such as Slider or Text, is
            // added.
            info.SetValue(script, info.FieldType == typeof(GameObject) ? ui : ui.GetComponent(info.FieldType) ?? ui.AddComponent(info.FieldType));
        }
    }

    static GameObject Ui (string name, Transform parent)
    {
        GameObject ui = new GameObject(name);
        // Added before SetParent so the RectTransform, which replaces the plain Transform, is the
        // one registered in the parent's children.
        ui.AddComponent<RectTransform>();
        ui.transform.SetParent(parent);
        return ui;
    }
}
