/*
 * Handles falling pickups reused by switching them on and off rather than creating them.
 * SpawnRandom picks an inactive powerup from GameManager's list, places it and activates it, and
 * Initialize sets its downward velocity. Touching the player runs the subclass's Activate, records
 * the type toward the collect-every-powerup achievement and deactivates it. Reaching the bottom
 * only deactivates it.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class PowerupController : MonoBehaviour, IController
{
    private Rigidbody2D _rigidbody;

    public PowerupType Type;
    public float FallSpeed = 2f;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == Tags.Player)
        {
            Activate();
            Collect();
            Kill();
        }
        else if (collision.gameObject.tag == Tags.Bottom)
        {
            Kill();
        }
    }

    public static bool ShouldSpawn()
    {
        return Chance.Roll(GameManager.Instance.PowerupChance) &&
            GameManager.Instance.Powerups.Count(p => p.gameObject.activeSelf) < GameManager.Instance.MaxPowerups;
    }

    public static void SpawnRandom(Vector3 position)
    {
        var inactivePowerups = GameManager.Instance.Powerups.Where(p => !p.gameObject.activeSelf).ToList();

        if (inactivePowerups.Count > 0)
        {
            PowerupController powerup = inactivePowerups.GetRandom();
            powerup.transform.position = position;
            powerup.gameObject.SetActive(true);
            powerup.Initialize();
        }
    }

    public void Initialize()
    {
        _rigidbody.velocity = new Vector2(0, -FallSpeed);
    }

    public void Kill()
    {
        gameObject.SetActive(false);
    }

    public abstract void Activate();

    private void Collect()
    {
        var collected = GameManager.Instance.PowerupsCollected;

        if (!collected.Contains(Type))
        {
            collected.Add(Type);
        }

        // The saved flag grants the achievement once. The count can match the number of
        // PowerupType values only after each type has been collected, because Collect never adds a
        // type twice.
        if (!Singleton<DataManager>.Instance.Data.Achievements.CollectedAllPowerups &&
            collected.Count == Enum.GetValues(typeof(PowerupType)).Length)
        {
            Singleton<DataManager>.Instance.Data.Achievements.CollectedAllPowerups = true;
            Singleton<DataManager>.Instance.Save();
            GameManager.Instance.DisplayAchievement();
        }
    }
}
