/*
 * Powerup that passes Damage to GameManager.TakeDamage with itself as the source.
 */
using UnityEngine;

public class TakeDamagePowerupController : PowerupController {

    public int Damage;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Taking {0} damage.", Damage));

        // Negative Damage always applies; positive Damage only above 1 health, so Health 1 with
        // Damage 1 is skipped.
        if (Damage < 0 || GameManager.Instance.Health > 1)
        {
            GameManager.Instance.TakeDamage(Damage, gameObject);
        }
    }
}
