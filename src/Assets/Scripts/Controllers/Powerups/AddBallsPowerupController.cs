/*
 * Powerup that brings NumBalls pooled balls into play, each one reactivated, initialized, centred
 * on the player paddle and launched in turn.
 */
using UnityEngine;

public class AddBallsPowerupController : PowerupController {

    public int NumBalls;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Adding {0} balls to game.", NumBalls));

        for (int i = 0; i < NumBalls; i++)
        {
            LaunchBall();
        }
    }

    private void LaunchBall()
    {
        // When the pool yields null no ball is added, so fewer than NumBalls may appear.
        BallController ball = GameManager.Instance.Balls.GetFirstDisabled();

        if (ball != null)
        {
            PlayerController playerController = GameManager.Instance.PlayerPaddle;
            ball.gameObject.SetActive(true);
            ball.Initialize();
            playerController.CenterBall(ball.gameObject);
            playerController.LaunchBall(ball.gameObject);
        }
    }
}
