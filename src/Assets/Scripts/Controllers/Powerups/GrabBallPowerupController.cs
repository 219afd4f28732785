/*
 * Powerup that adds NumBallGrabs, three by default, to the player paddle's GrabsLeft, stacking
 * with any grabs still unused.
 */
using UnityEngine;

public class GrabBallPowerupController : PowerupController {

    public int NumBallGrabs = 3;

    public override void Activate()
    {
        Debug.Log(string.Format("Powerup: Adding {0} ball grabs.", NumBallGrabs));

        GameManager.Instance.PlayerPaddle.GrabsLeft += NumBallGrabs;
    }
}
