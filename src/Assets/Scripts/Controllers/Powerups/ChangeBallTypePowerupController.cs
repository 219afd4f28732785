/*
 * Powerup that switches every active ball to the configured BallType; inactive pooled balls keep
 * their current type.
 */
using UnityEngine;

public class ChangeBallTypePowerupController : PowerupController {

    public BallType BallType;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Changing all balls to {0}.", BallType));

        foreach (var ball in GameManager.Instance.Balls)
        {
            if (ball.gameObject.activeSelf)
            {
                ball.ChangeBall(BallType);
            }
        }
    }
}
