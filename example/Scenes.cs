/*
 * Builds every scene and prefab in code and hands them to Host, setting each component's public
 * fields and UI event listeners by hand where an editor would. Register first creates the six
 * brick prefabs and keeps them in _bricks, because the ten brick sets read them. It then adds
 * eight backgrounds and the level-button template, and registers MainMenu and Game as builders
 * Host looks up by name. The builders share the helpers at the end, which set name, tag, parent
 * and starting state. Sprites and clips are named placeholders, and a sprite carries only its
 * size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the MainMenu and Game scenes and the prefabs, built in code as Unity would load them,
/// with placeholder sprites and clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One name per brick kind, in the order the loader's Red to Metal fields take _bricks: set 3
    /// gets sprites BrickSet3Red through BrickSet3Metal in this order.
    /// </summary>
    private static readonly string[] BrickColours = { "Red", "Orange", "Green", "Blue", "Purple", "Metal" };

    /// <summary>
    /// Twelve descriptions; each becomes both the name and the Info of one achievement icon, so the
    /// icons appear in this order.
    /// </summary>
    private static readonly string[] AchievementInfos =
    {
        "Collect every powerup", "Collect 200 lives", "Play 50 games", "Break 10000 bricks",
        "Score 4000 points", "Score 8000 points", "Score 16000 points", "Score 32000 points",
        "Complete 15 levels", "Complete 30 levels", "Complete 45 levels", "Complete all levels"
    };

    private static GameObject _levelButton;
    private static GameObject[] _bricks;

    public static void Register()
    {
        // i runs 0 to 5 and the cast adds one, so _bricks[0] is BrickType 1 and _bricks[5] is type
        // 6. The array is filled before the brick sets below, whose factory reads all six entries.
        _bricks = Enumerable.Range(0, 6).Select(i => Host.Prefab(null, () => Brick((BrickType)(i + 1)))).ToArray();

        for (int n = 1; n <= 10; n++)
        {
            // A for loop has a single n for all passes, so a lambda capturing it would see the
            // final value 11 if run after the loop. The copy gives each factory its own number
            // from 1 to 10, and the background loop below does the same.
            int set = n;
            Host.Prefab($"BrickSets/BrickSet{set}", () => BrickSet(set));
        }

        for (int n = 1; n <= 8; n++)
        {
            int background = n;
            // Each background is 12 by 10 world units, the size of the camera view built in Game.
            Host.Prefab($"Backgrounds/Background{background}", () => Make($"Background{background}").With<SpriteRenderer>(r => r.sprite = new Sprite($"Background{background}", 12, 10)).gameObject);
        }

        // The level button gets no path and is kept here as the template LevelSelectMenu is given;
        // its child Label starts empty.
        _levelButton = Host.Prefab(null, () =>
        {
            var button = Make("LevelButton");
            button.AddComponent<Image>().sprite = new Sprite("LevelButton", 1, 0.3f);
            button.AddComponent<Button>();
            button.AddComponent<StartGame>();
            Label("Label", button.transform, "");
            return button;
        });

        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("Game", Game);
    }

    // ========== Scenes ========== //

    private static void MainMenu()
    {
        var manager = Make("MenuManager").AddComponent<MenuManager>();
        manager.MenuMusic = new AudioClip("MenuMusic");
        Make("EventSystem").AddComponent<EventSystem>();
        // With returns the SpriteRenderer, so .gameObject steps back to the object to add the
        // scroller with a speed of 0.05.
        Make("Background").With<SpriteRenderer>(r => r.sprite = new Sprite("MenuBackground", 12, 10)).gameObject.AddComponent<BackgroundScroller>().ScrollSpeed = 0.05f;
        var canvas = Make("Canvas").transform;
        var version = Label("Version", canvas, "");
        // The version label and its ApplicationVersion share one object, and the component is
        // given that same Text as VersionText.
        version.gameObject.AddComponent<ApplicationVersion>().VersionText = version;

        // Panel adds a Back button only when given the manager. This panel and the new-hi-score
        // panel get none; the other six pass the manager, so their Back calls ShowMain.
        manager.MainMenu = Panel("MainMenuPanel", canvas);
        // Each button's object is named after its label, so a click command can match it by
        // either.
        Button("Play", manager.MainMenu.transform, manager.ShowLevelSelect);
        Button("Hi Scores", manager.MainMenu.transform, manager.ShowHiScores);
        Button("Achievements", manager.MainMenu.transform, manager.ShowAchievements);
        Button("Settings", manager.MainMenu.transform, manager.ShowSettings);
        Button("Help", manager.MainMenu.transform, manager.ShowHelp);
        Button("Credits", manager.MainMenu.transform, manager.ShowCredits);
        Button("Exit", manager.MainMenu.transform, manager.ExitGame);

        manager.LevelSelect = Panel("LevelSelectPanel", canvas, manager);
        var levelSelect = manager.LevelSelect.AddComponent<LevelSelectMenu>();
        levelSelect.TemplateButton = _levelButton;
        // Levels starts empty; this builder adds no level buttons under it.
        levelSelect.ScrollContent = Make("Levels", manager.LevelSelect.transform);

        manager.HiScoresMenu = Panel("HiScoresPanel", canvas, manager);
        var hiScores = manager.HiScoresMenu.AddComponent<HiScoresMenu>();
        hiScores.NameText = Label("Names", manager.HiScoresMenu.transform, "");
        hiScores.ScoreText = Label("Scores", manager.HiScoresMenu.transform, "");

        manager.NewHiScoreMenu = Panel("NewHiScorePanel", canvas);
        // Panel left it hidden; unlike every other panel, this one is switched back on before its
        // components are added.
        manager.NewHiScoreMenu.SetActive(true);
        var newHiScore = manager.NewHiScoreMenu.AddComponent<NewHiScoreMenu>();
        newHiScore.MenuManager = manager;
        newHiScore.ScoreText = Label("Score", manager.NewHiScoreMenu.transform, "");
        var nameField = Make("Name", manager.NewHiScoreMenu.transform).AddComponent<InputField>();
        // The field draws its text in the same Text the menu holds as NameText.
        nameField.textComponent = newHiScore.NameText = Label("NameText", nameField.transform, "");
        nameField.onValueChanged.AddListener(newHiScore.TextChanged);
        newHiScore.DoneButton = Button("Done", manager.NewHiScoreMenu.transform, newHiScore.SaveHiScore);
        // Done starts disabled, and every change of the name field goes to TextChanged.
        newHiScore.DoneButton.interactable = false;

        manager.AchievementsMenu = Panel("AchievementsPanel", canvas, manager);
        var achievements = manager.AchievementsMenu.AddComponent<AchievementsMenu>();
        achievements.AchievementIcons = new List<Achievement>();
        Label("Title", manager.AchievementsMenu.transform, "Achievements");
        achievements.InfoText = Label("Info", manager.AchievementsMenu.transform, "");
        var icons = Make("Icons", manager.AchievementsMenu.transform);

        foreach (var info in AchievementInfos)
        {
            var icon = Make(info, icons.transform);
            // Every icon's click goes to the one SelectAchievement handler. Each icon gets a
            // Button, an Image starting on the Locked sprite, an Achievement holding its Info and
            // Earned sprite, and a child Selection image.
            icon.AddComponent<Button>().onClick.AddListener(achievements.SelectAchievement);
            icon.AddComponent<Image>().sprite = new Sprite("Locked", 1, 1);
            icon.With<Achievement>(a => a.Info = info).Earned = new Sprite("Earned", 1, 1);
            Make("Selection", icon.transform).AddComponent<Image>().sprite = new Sprite("Selection", 1, 1);
        }

        manager.SettingsMenu = Panel("SettingsPanel", canvas, manager);
        var settings = manager.SettingsMenu.AddComponent<SettingsMenu>();
        settings.SliderSound = new AudioClip("SliderSound");
        // Both sliders get a maximum of 100 and call their handler without the new value. Only the
        // sound-effect slider also listens for the end of a drag, which the slide command invokes.
        settings.MusicSlider = Slider("Music", manager.SettingsMenu.transform, settings.MusicSliderChanged);
        settings.SoundFXSlider = Slider("SoundFX", manager.SettingsMenu.transform, settings.SoundFXSliderChanged);
        settings.SoundFXSlider.onEndDrag.AddListener(settings.SoundFXSliderEndDrag);
        settings.MuteToggle = Make("Mute", manager.SettingsMenu.transform).AddComponent<Toggle>();
        // The toggle's new value is dropped because MuteToggleChanged takes no argument.
        settings.MuteToggle.onValueChanged.AddListener(_ => settings.MuteToggleChanged());

        manager.HelpMenu = Panel("HelpPanel", canvas, manager);
        Label("HelpText", manager.HelpMenu.transform, "Move the paddle, press Space to launch the ball and break every brick.");

        manager.CreditsMenu = Panel("CreditsPanel", canvas, manager);
        var credits = manager.CreditsMenu.AddComponent<CreditsMenu>();
        credits.Website = "https://example.com/brick-breaker";
        Button("Website", manager.CreditsMenu.transform, credits.WebsiteClick);

        manager.UnityLogo = Make("UnityLogo", canvas);
        manager.UnityLogo.AddComponent<Image>().sprite = new Sprite("UnityLogo", 2, 1);
        // The logo starts hidden.
        manager.UnityLogo.SetActive(false);
    }

    private static void Game()
    {
        var camera = Make("Main Camera").AddComponent<Camera>();
        // The tag is what lets Camera.main find this camera.
        camera.tag = "MainCamera";
        // Aspect 1.2 with an orthographicSize of 5 gives a view 10 high and 12 wide, centred on
        // the origin, which matches the 12 by 10 backgrounds.
        camera.aspect = 1.2f;

        var game = Make("GameManager").AddComponent<GameManager>();
        game.GameMusic = new AudioClip("GameMusic");
        game.GetReadySound = new AudioClip("GetReady");
        game.GameOverSound = new AudioClip("GameOver");
        game.AchievementSound = new AudioClip("Achievement");

        Make("Level");
        Make("Bricks");
        // Wall positions are centres. The left wall at x -6.1 with width 0.2 spans -6.2 to -6.0,
        // so its inner edge sits at the view's edge, x -6. The top wall likewise starts at y 5.
        Wall("LeftWall", -6.1f, 0, 0.2f, 10.4f);
        Wall("RightWall", 6.1f, 0, 0.2f, 10.4f);
        Wall("TopWall", 0, 5.1f, 12.4f, 0.2f);
        var bottom = Wall("Bottom", 0, -5.1f, 12.4f, 0.2f);
        // Bottom is a trigger with its own tag; PowerupController deactivates a powerup whose
        // trigger meets an object tagged Bottom.
        bottom.tag = Tags.Bottom;
        bottom.GetComponent<BoxCollider2D>().isTrigger = true;

        // The player paddle sits at y -4.5 and the enemy mirrors it at 4.5. Only the enemy's
        // collider is sized to the 1.5 by 0.3 paddle; the player's keeps BoxCollider2D's default
        // size.
        var player = Make("Player", tag: Tags.Player, y: -4.5f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        Make("PaddleEffect", player.transform).AddComponent<ParticleSystem>();
        var paddle = player.AddComponent<PlayerController>();
        paddle.NormalPaddle = new Sprite("NormalPaddle", 1.5f, 0.3f);
        paddle.SmallPaddle = new Sprite("SmallPaddle", 0.75f, 0.3f);
        paddle.LargePaddle = new Sprite("LargePaddle", 2.1f, 0.3f);

        var enemy = Make("Enemy", tag: Tags.Enemy, y: 4.5f);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.3f);
        var enemyPaddle = enemy.AddComponent<EnemyController>();
        enemyPaddle.SpeedPaddle = new Sprite("SpeedPaddle", 1.5f, 0.3f);
        enemyPaddle.CrazyPaddle = new Sprite("CrazyPaddle", 1.5f, 0.3f);
        enemyPaddle.UltimatePaddle = new Sprite("UltimatePaddle", 1.5f, 0.3f);

        Overlay(game);

        var balls = Make("Balls");
        // Five balls are built up front, each at y -4.2, which is 0.3 above the paddle. Each has
        // three child particle effects and all its sprites and sounds set.
        for (int i = 1; i <= 5; i++)
        {
            var ball = Make($"Ball{i}", balls.transform, Tags.Ball, -4.2f);
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<SpriteRenderer>();
            Make("BallBounceEffect", ball.transform).AddComponent<ParticleSystem>();
            Make("FireballEffect", ball.transform).AddComponent<ParticleSystem>();
            Make("BallTrailEffect", ball.transform).AddComponent<ParticleSystem>();
            var controller = ball.AddComponent<BallController>();
            controller.NormalBall = new Sprite("NormalBall", 0.3f, 0.3f);
            controller.SmallBall = new Sprite("SmallBall", 0.2f, 0.2f);
            controller.FireBall = new Sprite("FireBall", 0.3f, 0.3f);
            controller.BounceSound = new AudioClip("Bounce");
            controller.DeathSound = new AudioClip("Death");
        }

        var powerups = Make("Powerups");
        // One powerup per type, each inactive under Powerups. The last argument sets the
        // subclass's fields, for example Damage -1 for ExtraLife and 1 for LoseLife.
        Powerup<ChangeBallTypePowerupController>(powerups, PowerupType.Fireball, p => p.BallType = BallType.Fire);
        Powerup<PaddleSizePowerupController>(powerups, PowerupType.GrowPaddle, p => p.PaddleSize = PaddleSize.Large);
        Powerup<PaddleSizePowerupController>(powerups, PowerupType.ShrinkPaddle, p => p.PaddleSize = PaddleSize.Small);
        Powerup<TakeDamagePowerupController>(powerups, PowerupType.ExtraLife, p => p.Damage = -1);
        Powerup<TakeDamagePowerupController>(powerups, PowerupType.LoseLife, p => p.Damage = 1);
        Powerup<BallSpeedPowerupController>(powerups, PowerupType.FastBall, p => p.SpeedChange = 1);
        Powerup<BallSpeedPowerupController>(powerups, PowerupType.SlowBall, p => p.SpeedChange = -1);
        Powerup<ChangeBallTypePowerupController>(powerups, PowerupType.ShrinkBall, p => p.BallType = BallType.Small);
        Powerup<GrabBallPowerupController>(powerups, PowerupType.GrabBall, p => { });
        // NumBalls is one below the count in the name: 2 for ThreeBall, 3 for FourBall and 4 for
        // FiveBall.
        Powerup<AddBallsPowerupController>(powerups, PowerupType.ThreeBall, p => p.NumBalls = 2);
        Powerup<AddBallsPowerupController>(powerups, PowerupType.FourBall, p => p.NumBalls = 3);
        Powerup<AddBallsPowerupController>(powerups, PowerupType.FiveBall, p => p.NumBalls = 4);
    }

    private static void Overlay(GameManager game)
    {
        var overlay = Make("Overlay", tag: Tags.Overlay).AddComponent<UIOverlayController>();
        overlay.ScoreText = Label("Score", overlay.transform, "0");
        overlay.MultiplierText = Label("Multiplier", overlay.transform, "1");
        overlay.PauseText = Label("PauseText", overlay.transform, "Paused");
        // PauseText starts fully transparent, which show prints as alpha=0.00.
        overlay.PauseText.color = new Color(1, 1, 1, 0);
        overlay.GameText = Label("GameText", overlay.transform, "");
        overlay.LevelNameText = Label("LevelName", overlay.transform, "");
        overlay.InfoText = Label("InfoText", overlay.transform, "");
        // Six life icons, Life1 to Life6, kept in order in BallImages.
        overlay.BallImages = Enumerable.Range(1, 6).Select(i => Make($"Life{i}", overlay.transform).With<Image>(image => image.sprite = new Sprite("Life", 0.3f, 0.3f))).ToList();

        var pause = Make("Pause", overlay.transform).AddComponent<PauseScript>();
        pause.PauseSprite = new Sprite("PauseIcon", 0.5f, 0.5f);
        pause.PlaySprite = new Sprite("PlayIcon", 0.5f, 0.5f);
        pause.gameObject.AddComponent<Image>().sprite = pause.PauseSprite;
        // The icon button and the Resume button both call TogglePause.
        pause.gameObject.AddComponent<Button>().onClick.AddListener(pause.TogglePause);

        overlay.ResumeButton = Button("Resume", overlay.transform, pause.TogglePause);
        overlay.QuitButton = Button("Quit", overlay.transform, game.ReturnToMenu);
        // Resume and Quit start hidden.
        overlay.ResumeButton.gameObject.SetActive(false);
        overlay.QuitButton.gameObject.SetActive(false);
    }

    // ========== Prefabs ========== //

    private static GameObject Brick(BrickType type)
    {
        var brick = Make($"{type}Brick", tag: Tags.Brick);
        brick.AddComponent<SpriteRenderer>();
        brick.AddComponent<BoxCollider2D>().size = new Vector2(0.95f, 0.28f);
        var controller = brick.AddComponent<BrickController>();
        controller.Type = type;
        // Orange and Purple take 2 hits and the rest take 1. Points are 10 times the type's
        // number, so type 3 gives 30; Metal instead gives 100 and is indestructible.
        controller.MaxHealth = type == BrickType.Orange || type == BrickType.Purple ? 2 : 1;
        controller.DestructionPoints = type == BrickType.Metal ? 100 : 10 * (int)type;
        controller.Indestructible = type == BrickType.Metal;
        // One sprite slot per health point; the entries stay null here.
        controller.BrickSprites = new Sprite[controller.MaxHealth];
        controller.ExplosionSound = new AudioClip("Explosion");
        return brick;
    }

    private static GameObject BrickSet(int set)
    {
        var loader = Make($"BrickSet{set}").AddComponent<BrickLoader>();
        loader.BrickSet = BrickColours.Select(c => new Sprite($"BrickSet{set}{c}", 0.95f, 0.28f)).ToArray();
        loader.RedBrick = _bricks[0];
        loader.OrangeBrick = _bricks[1];
        loader.GreenBrick = _bricks[2];
        loader.BlueBrick = _bricks[3];
        loader.PurpleBrick = _bricks[4];
        loader.MetalBrick = _bricks[5];
        return loader.gameObject;
    }

    // ========== Helpers ========== //

    private static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float y = 0)
    {
        // With the defaults an object is an untagged root at the origin; y is the only coordinate
        // Make sets.
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(0, y);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    /// <summary>
    /// Returns the new component rather than the object, so callers chain on the component or use
    /// .gameObject to step back.
    /// </summary>
    private static T With<T>(this GameObject gameObject, Action<T> set) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        set(component);
        return component;
    }

    private static GameObject Panel(string name, Transform parent, MenuManager back = null)
    {
        var panel = Make(name, parent);
        // Every panel starts inactive.
        panel.SetActive(false);

        if (back != null)
        {
            Button("Back", panel.transform, back.ShowMain);
        }

        return panel;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        return Make(name, parent).With<Text>(t => t.text = text);
    }

    private static Button Button(string label, Transform parent, UnityAction onClick)
    {
        // The object takes the label as its name and holds a child Text named Label showing the
        // same words.
        var button = Make(label, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        Label("Label", button.transform, label);
        return button;
    }

    private static Slider Slider(string name, Transform parent, UnityAction onChanged)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.maxValue = 100;
        // The slider's value is not passed on; onChanged takes no argument.
        slider.onValueChanged.AddListener(_ => onChanged());
        return slider;
    }

    private static GameObject Wall(string name, float x, float y, float width, float height)
    {
        var wall = Make(name);
        // Make sets only y, so the position is set again here with x.
        wall.transform.position = new Vector3(x, y);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return wall;
    }

    private static void Powerup<T>(GameObject parent, PowerupType type, Action<T> set) where T : PowerupController
    {
        var powerup = Make(type.ToString(), parent.transform, Tags.Powerup);
        // SpawnRandom picks only inactive powerups, so each one starts hidden; its Rigidbody2D
        // holds the fall velocity that Initialize sets.
        powerup.SetActive(false);
        powerup.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString(), 0.5f, 0.3f);
        powerup.AddComponent<BoxCollider2D>().isTrigger = true;
        powerup.AddComponent<Rigidbody2D>();
        var controller = powerup.AddComponent<T>();
        // Type is set before the callback, which sets only subclass fields.
        controller.Type = type;
        set(controller);
    }
}
