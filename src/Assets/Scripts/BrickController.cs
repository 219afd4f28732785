/*
 * Brick kind of DestructibleObject that shows one sprite per remaining health point. On death it
 * turns into a trigger so balls pass through, plays its explosion and may spawn a powerup. It also
 * raises the shared streak, which drives the GameManager multiplier, and the saved bricks-broken
 * count, which can unlock and save an achievement. It then fades, spins and falls for one second
 * before deactivating.
 */
using System.Collections;
using UnityEngine;

public class BrickController : DestructibleObject
{
    private Collider2D _collider;
    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// Static, so one streak is shared by every brick in the scene.
    /// </summary>
    private static int _brickStreak = 0;

    public BrickType Type;
    public Sprite[] BrickSprites;

    public AudioClip ExplosionSound;

    /// <summary>
    /// Assigning zero or less resets the streak and the multiplier to 1. Otherwise the multiplier
    /// rises whenever the new value is a multiple of MultiplierBrickStreak: with 5, the values 5,
    /// 10 and 15 each add one.
    /// </summary>
    public static int BrickStreak
    {
        get
        {
            return _brickStreak;
        }
        set
        {
            if(value <= 0)
            {
                _brickStreak = 0;
                GameManager.Instance.Multiplier = 1;
            }
            else
            {
                _brickStreak = value;

                if(value % GameManager.Instance.MultiplierBrickStreak == 0)
                {
                    GameManager.Instance.Multiplier++;
                }
            }
        }
    }


    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        Initialize();
    }

    protected override void OnInitialize()
    {
        _collider.isTrigger = false;
        // Index is CurrentHealth - 1, so BrickSprites needs at least MaxHealth entries, and entry
        // 0 is the one-health look.
        _spriteRenderer.sprite = BrickSprites[CurrentHealth - 1];
    }

    public override void Kill()
    {
        // Zero health lets BallController recognise a dead brick, and the trigger collider lets
        // later balls pass through.
        CurrentHealth = 0;
        _collider.isTrigger = true;
        SoundManager.Instance.PlayRandomSfx(new[] { ExplosionSound });

        if (PowerupController.ShouldSpawn())
        {
            PowerupController.SpawnRandom(transform.position);
        }

        BrickStreak++;

        Singleton<DataManager>.Instance.Data.Player.BricksBroken++;

        // The achievement flag makes this unlock and save happen once.
        if(!Singleton<DataManager>.Instance.Data.Achievements.Broke10000Bricks && Singleton<DataManager>.Instance.Data.Player.BricksBroken >= 10000)
        {
            Singleton<DataManager>.Instance.Data.Achievements.Broke10000Bricks = true;
            Singleton<DataManager>.Instance.Save();

            GameManager.Instance.DisplayAchievement();
        }

        StartCoroutine(Disappear());
    }

    protected override void TookDamage(Collision2D collision, int currentHealth)
    {
        // The base class calls this before Kill, so a dying brick keeps its last sprite.
        if (currentHealth > 0)
        {
            _spriteRenderer.sprite = BrickSprites[CurrentHealth - 1];
        }
    }

    /// <summary>
    /// Designed for BrickController, not DestructibleObject
    /// </summary>
    private IEnumerator Disappear()
    {
        // Alpha is 1 - time/1, so after 0.5 s it is 0.5; meanwhile the brick turns 60 degrees and
        // drops 1 world unit per second.
        var secondsToFade = 1f;
        var time = 0f;

        while (time < secondsToFade)
        {
            time += Time.deltaTime;

            _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, 1f - (time / secondsToFade));

            transform.Rotate(Vector3.back, 60f * Time.deltaTime);
            transform.Translate(Vector3.down * Time.deltaTime, Space.World);

            yield return null;
        }

        gameObject.SetActive(false);
    }
}
