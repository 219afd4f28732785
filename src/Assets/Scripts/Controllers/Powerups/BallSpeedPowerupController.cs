/*
 * Powerup that adds SpeedChange to the Speed of every ball whose GameObject is active, then calls
 * EnforceSpeed on it; a negative value slows them and inactive balls are left unchanged.
 */
using UnityEngine;
using System.Linq;

public class BallSpeedPowerupController : PowerupController {

    public float SpeedChange;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Adding {0} to ball speed.", SpeedChange));

        var activeBalls = GameManager.Instance.Balls.Where(b => b.gameObject.activeSelf);
        foreach (var ball in activeBalls)
        {
            ball.Speed += SpeedChange;
            ball.EnforceSpeed();
        }
    }
}
