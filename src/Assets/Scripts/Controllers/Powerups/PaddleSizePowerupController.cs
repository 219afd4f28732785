/*
 * Powerup that sets the player paddle to the configured PaddleSize, replacing whatever size it had
 * before.
 */
using UnityEngine;

public class PaddleSizePowerupController : PowerupController {

    public PaddleSize PaddleSize;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Changing paddle size to {0}.", PaddleSize));

        GameManager.Instance.PlayerPaddle.ChangePaddle(PaddleSize);
    }
}
