/*
 * Runs a session of levels. Start reads the chosen level from DataManager's temporary data, finds
 * the paddles, overlay, ball pool and powerup pool, and loads that level. Loading reads a text
 * level file from Resources, clears the previous bricks, background and brick set, then
 * instantiates a new background, a brick set whose prefabs supply each brick type, and the brick
 * grid. Each frame Update looks for an active brick; when none is left, WinGame records progress
 * and loads the next level. Score, health and multiplier changes clamp their values, refresh the
 * overlay and set achievement flags held in DataManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class GameManager : MonoBehaviour
{
    private int _health;
    /// <summary>
    /// Set only by LoseGame; afterwards Pause does nothing.
    /// </summary>
    private bool _isGameEnded;
    private int _multiplier = 1;

    public static GameManager Instance = null;

    public int Score;
    public int StartingHealth = 4;
    public int MaxHealth = 7;
    public int NumLevelsCompleted;
    public float PowerupChance = 15f;
    public int MaxPowerups = 3;
    public PlayerController PlayerPaddle;
    public EnemyController EnemyPaddle;
    public UIOverlayController Overlay;
    public BrickLoader BrickLoader;
    /// <summary>
    /// Children of the Balls object in hierarchy order; a level serves only the first entry, and
    /// WinGame reads its speed.
    /// </summary>
    public List<BallController> Balls;
    public List<PowerupController> Powerups;
    public List<BrickController> Bricks;
    public int CurrentLevel = 1;
    public int MaxLevel = 55;
    public List<PowerupType> PowerupsCollected = new List<PowerupType>();
    /// <summary>
    /// With MaxBrickColumns, sets the grid a level file must supply and the area bricks are placed
    /// in.
    /// </summary>
    public int MaxBrickRows = 14;
    public int MaxBrickColumns = 12;
    public int NumBackgrounds = 8;
    public int NumBrickSets = 10;
    public int CurrentBrickSet = 1;
    public int MaxMultiplier = 10;
    public int MultiplierBrickStreak = 15;

    public AudioClip GameMusic;
    public AudioClip GetReadySound;
    public AudioClip GameOverSound;
    public AudioClip AchievementSound;

    // ========== Unity Lifecycle ========== //

    public GameManager()
    {
        Instance = this;
    }

	/// <summary>
	/// The paddles, overlay and pools must be found before LoadLevel, which resets them. The
	/// starting brick set comes from Random.Range(1, NumBrickSets), whose integer upper bound is
	/// excluded, e.g. 1 to 9 for 10 sets.
	/// </summary>
	private void Start()
	{
        // Initial level.
        CurrentLevel = Singleton<DataManager>.Instance.Temp.CurrentLevel;

        // Get references to components.
        PlayerPaddle = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        EnemyPaddle = GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyController>();
        Overlay = GameObject.FindGameObjectWithTag("Overlay").GetComponent<UIOverlayController>();
        Balls = GameObject.Find("Balls").GetChildControllers<BallController>();
        Powerups = GameObject.Find("Powerups").GetChildControllers<PowerupController>();

        // Initialize brick set.
        CurrentBrickSet = UnityEngine.Random.Range(1, NumBrickSets);

        // Initialize game state.
        LoadLevel(CurrentLevel);
        // Only Start resets Health; LoadLevel leaves it alone, so it carries across levels.
        Health = StartingHealth;

        // Start music.
        Singleton<SoundManager>.Instance.PlayMusic(GameMusic);
    }

    private void Update()
    {
        // A win loads the next level within this same frame, before input is read.
        if(CheckForWin())
        {
            WinGame();
        }

        ProcessInput();
    }

    // ========== Public Methods ========== //

    public bool IsPaused => Time.timeScale == 0;

    public float ViewHalfHeight => Camera.main.orthographicSize;

    public float ViewHalfWidth => Camera.main.aspect * ViewHalfHeight;

    /// <summary>
    /// Clamped to 1..MaxMultiplier, e.g. 12 becomes 10 and 0 becomes 1; every assignment refreshes
    /// the overlay.
    /// </summary>
    public int Multiplier
    {
        get => _multiplier;
        set
        {
            if (value > MaxMultiplier)
            {
                _multiplier = MaxMultiplier;
            }
            else if (value < 1)
            {
                _multiplier = 1;
            }
            else
            {
                _multiplier = value;
            }

            Overlay.SetMultiplier(_multiplier);
        }
    }

    /// <summary>
    /// Clamped to 0..MaxHealth; the overlay shows one fewer than health, so the starting 4 shows 3
    /// and health 1 shows 0.
    /// </summary>
    public int Health
    {
        get => _health;
        set
        {
            if (value > MaxHealth)
            {
                _health = MaxHealth;
            }
            else if (value < 0)
            {
                _health = 0;
            }
            else
            {
                _health = value;
            }

            Overlay.SetLives(_health - 1);
        }
    }

    /// <summary>
    /// The file is read before the scene is touched, so a bad level throws with the old level still
    /// in place. ResetScene must come before InitializeScene, since it destroys every child of
    /// Bricks and Level present at that moment.
    /// </summary>
    public void LoadLevel(int levelNum)
    {
        Level level = ReadLevelFromFile(levelNum);

        ResetScene();
        InitializeScene(level);

        // Update overlay.
        Overlay.DisplayLevelStart(level.Number, level.Name);

        // Play sound effect.
        Singleton<SoundManager>.Instance.PlayDelayedSfx(GetReadySound, 0.5f);

        Debug.Log($"Loaded level {levelNum}: {level.Name}");
    }

    /// <summary>
    /// Negative damage is a gained life: it counts toward the 200-lives achievement and raises
    /// health through Health -= damage, capped at MaxHealth, e.g. -1 at health 3 gives 4.
    /// </summary>
    public void TakeDamage(int damage, GameObject source)
    {
        if (damage < 0)
        {
            ++Singleton<DataManager>.Instance.Data.Player.LivesCollected;

            if (!Singleton<DataManager>.Instance.Data.Achievements.Collected200Lives &&
                Singleton<DataManager>.Instance.Data.Player.LivesCollected >= 200)
            {
                Singleton<DataManager>.Instance.Data.Achievements.Collected200Lives = true;
                Singleton<DataManager>.Instance.Save();
                DisplayAchievement();
            }
        }

        Health -= damage;

        Debug.Log($"Took damage: {damage}, Current player health: {Health}");

       // Reaching zero ends the game without reading source; otherwise source must be non-null.
       if (Health <= 0)
        {
            Health = 0;
            LoseGame();
        }
       else if (source.tag == "Ball")
        {
            // A lost ball with health left resets the brick streak, reinitializes the paddle and
            // hands the same ball back to it, reactivated; other sources only change health.
            BrickController.BrickStreak = 0;
            source.SetActive(true);
            source.GetComponent<BallController>().Initialize();
            PlayerPaddle.Initialize();
            PlayerPaddle.GrabbedBalls.Add(source);
       }
    }

    /// <summary>
    /// Points are scaled by the multiplier, e.g. 50 at multiplier 3 adds 150. Each threshold flag
    /// is set and saved once, and one large gain can unlock several in a single call.
    /// </summary>
    public void AddPoints(int points)
    {
        Score += points * Multiplier;
        Overlay.SetScore(Score);

        if (!Singleton<DataManager>.Instance.Data.Achievements.Scored4000Points && Score >= 4000)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Scored4000Points = true;
            Singleton<DataManager>.Instance.Save();
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.Scored8000Points && Score >= 8000)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Scored8000Points = true;
            Singleton<DataManager>.Instance.Save();
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.Scored16000Points && Score >= 16000)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Scored16000Points = true;
            Singleton<DataManager>.Instance.Save();
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.Scored32000Points && Score >= 32000)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Scored32000Points = true;
            Singleton<DataManager>.Instance.Save();
            DisplayAchievement();
        }
    }

    /// <summary>
    /// Marks the game ended, which blocks Pause, and counts it toward the 50-games achievement.
    /// </summary>
    public void LoseGame()
    {
        _isGameEnded = true;
        ++Singleton<DataManager>.Instance.Data.Player.GamesPlayed;

        if (!Singleton<DataManager>.Instance.Data.Achievements.Played50Games &&
            Singleton<DataManager>.Instance.Data.Player.GamesPlayed >= 50)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Played50Games = true;
            Singleton<DataManager>.Instance.Save();
            DisplayAchievement();
        }

        Overlay.DisplayGameOver();
        Singleton<SoundManager>.Instance.PlaySfx(GameOverSound);

        Debug.Log("Game Over");
    }

    /// <summary>
    /// HighestLevelBeat is compared before the level number advances, so it records the level just
    /// finished.
    /// </summary>
    public void WinGame()
    {
        Debug.Log($"Completed level {CurrentLevel}");

        if (CurrentLevel > Singleton<DataManager>.Instance.Data.Player.HighestLevelBeat)
        {
            Singleton<DataManager>.Instance.Data.Player.HighestLevelBeat = CurrentLevel;
        }

        ++CurrentLevel;

        if (CurrentLevel > MaxLevel)
        {
            // Finishing MaxLevel wraps to level 1 and gives every ball the first ball's default
            // speed plus 1, e.g. 8 becomes 9 with limits 7 to 11.
            CurrentLevel = 1;
            float newDefaultSpeed = Balls[0].DefaultSpeed + 1f;
            ChangeBallDefaultSpeed(newDefaultSpeed);
            Overlay.DisplayInfoText("Ball speed increased!");
            Debug.Log($"Default ball speed increased to {newDefaultSpeed}");
        }

        // Counts wins regardless of level number, so a run that wraps past MaxLevel keeps adding
        // toward the level achievements.
        ++NumLevelsCompleted;

        if (!Singleton<DataManager>.Instance.Data.Achievements.Completed15Levels &&
            NumLevelsCompleted >= 15)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Completed15Levels = true;
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.Completed30Levels &&
            NumLevelsCompleted >= 30)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Completed30Levels = true;
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.Completed45Levels &&
            NumLevelsCompleted >= 45)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Completed45Levels = true;
            DisplayAchievement();
        }

        if (!Singleton<DataManager>.Instance.Data.Achievements.CompletedAllLevels &&
            NumLevelsCompleted >= MaxLevel)
        {
            Singleton<DataManager>.Instance.Data.Achievements.CompletedAllLevels = true;
            DisplayAchievement();
        }

        // These level flags are not saved one by one; this single Save stores them and
        // HighestLevelBeat before the next level loads.
        Singleton<DataManager>.Instance.Save();

        LoadLevel(CurrentLevel);
    }

    public void ReturnToMenu()
    {
        Singleton<DataManager>.Instance.Save();
        // Time.timeScale is global and survives scene loads, so it is reset in case the game was
        // paused.
        Time.timeScale = 1;
        Singleton<DataManager>.Instance.Temp.FinalScore = Score;
        SceneManager.LoadSceneAsync("MainMenu");
    }

    public void Pause(bool paused)
    {
        if (!_isGameEnded)
        {
            Time.timeScale = paused ? 0f : 1f;
            Overlay.DisplayPauseText(paused);
        }
    }

    public void DisplayAchievement()
    {
        Overlay.DisplayInfoText("Achievement earned!");
        Singleton<SoundManager>.Instance.PlaySfx(AchievementSound);
    }

    // ========== Private Methods ========== //

    private void ProcessInput()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Pause(!IsPaused);
        }
    }

    /// <summary>
    /// True when no listed brick is both present and active, and also when the list is empty;
    /// destroyed bricks compare equal to null and are skipped.
    /// </summary>
    private bool CheckForWin()
    {
        foreach (BrickController brick in Bricks)
        {
            if (brick != null && brick.gameObject.activeSelf)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Expects a name line, a line holding the enemy paddle type as an integer, then MaxBrickRows
    /// lines whose first MaxBrickColumns characters are single digits cast to BrickType. A missing
    /// resource, a short line or a non-digit throws.
    /// </summary>
    private Level ReadLevelFromFile(int levelNum)
    {
        Level level = new Level();
        level.Number = levelNum;
        string path = $"Levels/Level{levelNum}";
        TextAsset textAsset = Resources.Load(path) as TextAsset;

        using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(textAsset.text))))
        {
            level.Name = reader.ReadLine();
            level.EnemyPaddle = (EnemyPaddleType)int.Parse(reader.ReadLine());

            level.Bricks = new BrickType[MaxBrickRows, MaxBrickColumns];
            for (int r = 0; r < MaxBrickRows; r++)
            {
                string bricks = reader.ReadLine();

                for (int c = 0; c < MaxBrickColumns; c++)
                {
                    level.Bricks[r, c] = (BrickType)int.Parse(bricks[c].ToString());
                }
            }
        }

        return level;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old objects still exist while
    /// InitializeScene runs; objects created after these calls are not affected.
    /// </summary>
    private void ResetScene()
    {
        // Bricks.
        GameObject.Find("Bricks").GetChildren().ForEach(brick =>
        {
            Destroy(brick);
        });

        // Powerups.
        Powerups.ForEach(powerup =>
        {
            powerup.Kill();
        });

        // Paddles.
        PlayerPaddle.Initialize();
        EnemyPaddle.Initialize();

        // Balls.
        Balls.ForEach(ball =>
        {
            ball.Kill();
        });

        // Background + BrickLoader.
        GameObject level = GameObject.Find("Level");
        level.GetChildren().ForEach(c =>
        {
            Destroy(c);
        });
    }

    private void InitializeScene(Level level)
    {
        // Background.
        int backgroundNum = ((level.Number - 1) % NumBackgrounds) + 1;
        // Backgrounds cycle with the level, e.g. with 8 backgrounds level 10 uses ((10 - 1) % 8) +
        // 1 = 2.
        LoadBackground(backgroundNum);

        // Brick set.
        if (level.Number != 19 && level.Number != 39 && level.Number != 54)
        {
            // Levels 19, 39 and 54 use set NumBrickSets; the rest take the next set in the cycle.
            BrickLoader = LoadBrickSet(CurrentBrickSet);
            ++CurrentBrickSet;
            
            // Wrapping here keeps the cycle at 1 to NumBrickSets - 1, so the last set appears only
            // on those three levels.
            if (CurrentBrickSet >= NumBrickSets)
            {
                CurrentBrickSet = 1;
            }
        }
        else
        {
            BrickLoader = LoadBrickSet(NumBrickSets);
        }

        // Ball (has to be set up before level).
        BallController ball = Balls.First();
        ball.Initialize();
        ball.gameObject.SetActive(true);
        PlayerPaddle.GrabbedBalls.Add(ball.gameObject);

        // Level bricks.
        GameObject bricksParent = GameObject.Find("Bricks");
        // PlaceBrick instantiates prefabs from BrickLoader, so the brick set must be loaded first.
        for (int r = 0; r < MaxBrickRows; r++)
        {
            for (int c = 0; c < MaxBrickColumns; c++)
            {
                PlaceBrick(level.Bricks[r, c], r, c, bricksParent);
            }
        }

        // The list can still include old bricks whose Destroy is pending; once gone they read as
        // null, which CheckForWin skips.
        Bricks = GameObject.Find("Bricks").GetChildControllers<BrickController>();

        // Enemy paddle.
        EnemyPaddle.ChangePaddle(level.EnemyPaddle);
    }

    private void LoadBackground(int backgroundNum)
    {
        string backgroundPath = $"Backgrounds/Background{backgroundNum}";
        UnityEngine.Object backgroundPrefab = Resources.Load(backgroundPath);
        GameObject level = GameObject.Find("Level");
        Instantiate(backgroundPrefab, level.transform);
    }

    private BrickLoader LoadBrickSet(int brickSetNum)
    {
        string brickSetPath = $"BrickSets/BrickSet{brickSetNum}";
        UnityEngine.Object brickSetPrefab = Resources.Load(brickSetPath);
        GameObject level = GameObject.Find("Level");
        // Instantiated under Level, so the next ResetScene removes it along with the background.
        GameObject brickSet = (GameObject)Instantiate(brickSetPrefab, level.transform);
        return brickSet.GetComponent<BrickLoader>();
    }

    private void PlaceBrick(BrickType brickType, int r, int c, GameObject parent)
    {
        GameObject newBrick = null;
        switch (brickType)
        {
            case BrickType.Red:
                {
                    newBrick = Instantiate(BrickLoader.RedBrick, parent.transform);
                }
                break;
            case BrickType.Orange:
                {
                    newBrick = Instantiate(BrickLoader.OrangeBrick, parent.transform);
                }
                break;
            case BrickType.Green:
                {
                    newBrick = Instantiate(BrickLoader.GreenBrick, parent.transform);
                }
                break;
            case BrickType.Blue:
                {
                    newBrick = Instantiate(BrickLoader.BlueBrick, parent.transform);
                }
                break;
            case BrickType.Purple:
                {
                    newBrick = Instantiate(BrickLoader.PurpleBrick, parent.transform);
                }
                break;
            case BrickType.Metal:
                {
                    newBrick = Instantiate(BrickLoader.MetalBrick, parent.transform);
                }
                break;
            default:
                return;
        }

        // Columns are 1 unit apart and rows 0.285 apart: column 0 is at x -5.5 and column 11 at
        // 5.5; row 0 is at y 2.6625 and row 13 at 2.6625 - 13 * 0.285 = -1.0425.
        float brickHeight = 0.285f;
        float x = -5.5f + c;
        float y = 2.6625f - r * brickHeight;

        newBrick.transform.position = new Vector3(x, y, 0);
    }

    /// <summary>
    /// Speed limits sit 2 either side of the new default; only active balls have their current
    /// speed re-enforced.
    /// </summary>
    private void ChangeBallDefaultSpeed(float newSpeed)
    {
        Balls.ForEach(ball =>
        {
            ball.DefaultSpeed = newSpeed;
            ball.MinSpeed = newSpeed - 2f;
            ball.MaxSpeed = newSpeed + 2f;

            if (ball.gameObject.activeSelf)
            {
                ball.EnforceSpeed();
            }
        });
    }
}
