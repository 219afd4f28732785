using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : EngineTest
{
    private static Vector2 Velocity(string ball = "Ball1") => GameObject.Find(ball).GetComponent<Rigidbody2D>().velocity;

    private static void Place(string name, float x, float y, float vx = 0, float vy = 0)
    {
        var gameObject = GameObject.Find(name);
        gameObject.transform.position = new Vector3(x, y);
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
    }

    private static void WinLevel(GameManager game)
    {
        game.Bricks.ForEach(b => b.Kill());
        Run("frames 62");
    }

    [Fact]
    public void G1_LevelStartLaysOutTheFileWithItsBrickSetBackgroundAndEnemy()
    {
        var game = StartLevel(19);
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Levels/Level19.txt"));

        Assert.NotNull(GameObject.Find("BrickSet10(Clone)"));
        Assert.NotNull(GameObject.Find("Background3(Clone)"));
        Assert.Equal(lines.Skip(2).Sum(l => l.Count(c => c != '0')), game.Bricks.Count);
        Assert.Equal("UltimatePaddle", game.EnemyPaddle.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { game.Balls[0].gameObject }, game.PlayerPaddle.GrabbedBalls);
        Assert.Equal(3, game.Overlay.BallImages.Count(i => i.enabled));
        Assert.Equal("Level 19 Start", TextOf("GameText"));
        Assert.Equal(lines[0], TextOf("LevelName"));

        for (int level = 1; level <= game.MaxLevel; level++)
        {
            game.LoadLevel(level);
            Assert.NotEmpty(game.Bricks);
        }
    }

    [Fact]
    public void G2_PaddleMovesInsideTheViewCarryingHeldBallsAndSpaceLaunchesThem()
    {
        var game = StartLevel(1);
        Run("axis Horizontal 1", "frames 120");

        float right = game.ViewHalfWidth - 0.75f;
        Assert.Equal(right, game.PlayerPaddle.transform.position.x, 3);
        Assert.Equal(right, game.Balls[0].transform.position.x, 3);

        Run("axis Horizontal 0", "key Space", "frames 1");
        Assert.Empty(game.PlayerPaddle.GrabbedBalls);
        Assert.Equal(game.Balls[0].DefaultSpeed, Velocity().magnitude, 3);
        Assert.True(Velocity().y > 0);
    }

    [Fact]
    public void G3_ABrickLosesHealthPerHitAndBreaksForPointsTimesMultiplier()
    {
        var game = StartLevel(1);
        var brick = GameObject.Find("PurpleBrick(Clone)");
        var sprite = brick.GetComponent<SpriteRenderer>();
        var fullSprite = sprite.sprite;
        game.Multiplier = 2;

        Run("key Space", "frames 1", "hit Ball PurpleBrick(Clone)");
        Assert.Equal(1, brick.GetComponent<BrickController>().CurrentHealth);
        Assert.NotEqual(fullSprite, sprite.sprite);
        Assert.Equal(0, game.Score);

        Run("hit Ball PurpleBrick(Clone)");
        Assert.Equal(100, game.Score);
        Run("frames 61");
        Assert.False(brick.activeSelf);
    }

    [Fact]
    public void G3_EveryFifteenBricksRaiseTheMultiplierUpToTenAndALostBallResetsIt()
    {
        var game = StartLevel(1);
        BrickController.BrickStreak = 0;
        game.Bricks.Take(15).ToList().ForEach(b => b.Kill());
        Assert.Equal(2, game.Multiplier);

        for (int i = 0; i < 150; i++)
        {
            BrickController.BrickStreak++;
        }

        Assert.Equal(10, game.Multiplier);
        Run("key Space", "frames 1", "hit Ball Bottom");
        Assert.Equal(1, game.Multiplier);
        Assert.Equal("1", TextOf("Multiplier"));
    }

    [Fact]
    public void G4_BrokenBricksDropPowerupsUpToTheLimitThatFallAndVanishAtTheBottom()
    {
        var game = StartLevel(1);
        game.PowerupChance = 100;
        float brickY = GameObject.Find("RedBrick(Clone)").transform.position.y;

        Run("key Space", "frames 1", "hit Ball RedBrick(Clone)");
        var powerup = game.Powerups.Single(p => p.gameObject.activeSelf);
        Assert.Equal(brickY, powerup.transform.position.y, 3);
        Run("frames 30");
        Assert.True(powerup.transform.position.y < brickY - 0.9f);

        Run($"hit {powerup.name} Bottom");
        Assert.False(powerup.gameObject.activeSelf);
        Assert.Empty(game.PowerupsCollected);

        game.Bricks.Where(b => b.gameObject.activeSelf).Take(10).ToList().ForEach(b => b.Kill());
        Assert.Equal(game.MaxPowerups, game.Powerups.Count(p => p.gameObject.activeSelf));
    }

    [Fact]
    public void G4_EachCaughtPowerupTakesEffectAndCatchingAllTwelveEarnsTheAchievement()
    {
        var game = StartLevel(1);
        var ball = game.Balls[0];
        Func<string> ballSprite = () => ball.GetComponent<SpriteRenderer>().sprite.name;
        Func<string> paddleSprite = () => game.PlayerPaddle.GetComponent<SpriteRenderer>().sprite.name;
        Func<int> activeBalls = () => game.Balls.Count(b => b.gameObject.activeSelf);
        var effects = new Dictionary<PowerupType, Func<bool>>
        {
            [PowerupType.Fireball] = () => ballSprite() == "FireBall",
            [PowerupType.GrowPaddle] = () => paddleSprite() == "LargePaddle",
            [PowerupType.ShrinkPaddle] = () => paddleSprite() == "SmallPaddle",
            [PowerupType.ExtraLife] = () => game.Health == 5,
            [PowerupType.LoseLife] = () => game.Health == 4,
            [PowerupType.FastBall] = () => ball.Speed == 6,
            [PowerupType.SlowBall] = () => ball.Speed == 5,
            [PowerupType.ShrinkBall] = () => ballSprite() == "SmallBall",
            [PowerupType.GrabBall] = () => game.PlayerPaddle.GrabsLeft == 3,
            [PowerupType.ThreeBall] = () => activeBalls() == 3,
            [PowerupType.FourBall] = () => activeBalls() == 5,
            [PowerupType.FiveBall] = () => activeBalls() == 5
        };

        foreach (var powerup in game.Powerups)
        {
            Assert.False(Data.Data.Achievements.CollectedAllPowerups);
            powerup.gameObject.SetActive(true);
            Run($"hit {powerup.name} Player");
            Assert.False(powerup.gameObject.activeSelf);
            Assert.True(effects[powerup.Type](), powerup.Type.ToString());
        }

        Assert.Equal("Achievement earned!", TextOf("InfoText"));
        Data.Load();
        Assert.True(Data.Data.Achievements.CollectedAllPowerups);
    }

    [Fact]
    public void G5_PaddlesWallsAndFireballsSteerTheBall()
    {
        var game = StartLevel(13);
        float paddleX = game.PlayerPaddle.transform.position.x;
        Run("key Space", "frames 1");

        Place("Ball1", paddleX + 0.5f, -4.2f, 0, -5);
        Run("hit Ball Player");
        Assert.Equal(0.5f, Velocity().x / Velocity().y, 3);
        Assert.Equal(5, Velocity().magnitude, 3);

        var enemy = game.EnemyPaddle.transform.position;
        for (int hits = 1; hits <= 3; hits++)
        {
            Place("Ball1", enemy.x, enemy.y - 0.3f, 0, 5);
            Run("hit Ball Enemy");
            Assert.True(Velocity().y < 0);
            Assert.Equal(Math.Min(5 + hits, 7), Velocity().magnitude, 3);
        }

        Place("Ball1", 5.9f, 0, 5, 0.1f);
        Run("hit Ball RightWall");
        Assert.Equal(0.25f / 5, Velocity().y / Velocity().x, 3);
        Place("Ball1", 0, 4.9f, 0.1f, 5);
        Run("hit Ball TopWall");
        Assert.Equal(0.25f / 5, Velocity().x / Velocity().y, 3);

        game = StartLevel(15);
        var metal = GameObject.Find("MetalBrick(Clone)").GetComponent<BrickController>();
        Run("key Space", "frames 1", "hit Ball MetalBrick(Clone)");
        Assert.Equal(1, metal.CurrentHealth);

        game.Balls[0].ChangeBall(BallType.Fire);
        Run("hit Ball MetalBrick(Clone)");
        Assert.Equal(0, metal.CurrentHealth);
        Assert.Equal(metal.DestructionPoints, game.Score);
    }

    [Fact]
    public void G6_TheLastBallAtTheBottomCostsALifeAndNoLivesEndTheGame()
    {
        var game = StartLevel(1);
        game.Balls[1].gameObject.SetActive(true);
        Run("key Space", "frames 5", "hit Ball2 Bottom");
        Assert.Equal(4, game.Health);

        Run("hit Ball1 Bottom", "frames 1");
        Assert.Equal(3, game.Health);
        Assert.True(game.Balls[0].gameObject.activeSelf);
        Assert.Equal(new[] { game.Balls[0].gameObject }, game.PlayerPaddle.GrabbedBalls);

        game.Health = 9;
        Assert.Equal(game.MaxHealth, game.Health);

        game.Health = 1;
        GameObject.Find("Powerups").transform.Find("LoseLife").gameObject.SetActive(true);
        Run("hit LoseLife Player");
        Assert.Equal(1, game.Health);

        Run("key Space", "frames 1", "hit Ball Bottom");
        Assert.Equal("Game Over", TextOf("GameText"));
        Assert.False(Shown("Quit"));
        Run("frames 61");
        Assert.True(Shown("Quit"));
        Assert.Equal(1, Data.Data.Player.GamesPlayed);
    }

    [Fact]
    public void G7_ClearingALevelSavesProgressAndLoadsTheNextWrappingAfter55WithAFasterBall()
    {
        var game = StartLevel(55);
        WinLevel(game);

        Assert.Equal(1, game.CurrentLevel);
        Assert.Equal(6, game.Balls[0].DefaultSpeed);
        Assert.Equal("Ball speed increased!", TextOf("InfoText"));
        Assert.Equal("Level 1 Start", TextOf("GameText"));

        WinLevel(game);
        Assert.Equal(2, game.CurrentLevel);
        Data.Load();
        Assert.Equal(55, Data.Data.Player.HighestLevelBeat);
    }

    [Fact]
    public void G8_EscapeOrThePauseButtonPausesAndResumeResumes()
    {
        var game = StartLevel(1);
        Run("key Space", "key Escape", "frames 1");
        Assert.True(game.IsPaused);
        var position = game.Balls[0].transform.position;
        Run("frames 10");
        Assert.Equal(position, game.Balls[0].transform.position);

        Run("click Resume");
        Assert.False(game.IsPaused);
        Assert.False(Shown("Resume"));

        Run("click Pause");
        Assert.True(game.IsPaused);
        Assert.Equal("PlayIcon", GameObject.Find("Pause").GetComponent<Image>().sprite.name);
        Run("click Resume");
        Assert.False(game.IsPaused);
        Assert.Equal("PauseIcon", GameObject.Find("Pause").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void G9_QuitSavesKeepsTheFinalScoreAndReturnsToTheMenu()
    {
        StartLevel(1);
        Run("key Space", "frames 1", "hit Ball GreenBrick(Clone)", "click Pause", "click Quit", "frames 2");

        Assert.Equal(1, Time.timeScale);
        Assert.True(File.Exists("Data\\Settings.dat"));
        Assert.True(Shown("NewHiScorePanel"));
        Assert.Equal("30", TextOf("Score"));
    }

    [Fact]
    public void G10_AnAchievementEarnedInPlayIsShownSoundedAndSaved()
    {
        var game = StartLevel(1);
        game.Score = 3990;
        Run("key Space", "frames 1", "hit Ball GreenBrick(Clone)");

        Assert.Equal("Achievement earned!", TextOf("InfoText"));
        Assert.Equal("Achievement", Sound.SFXSource.played.Last().name);
        Data.Load();
        Assert.True(Data.Data.Achievements.Scored4000Points);
    }
}
