/*
 * Shared game enums plus IController, a pair of Initialize and Kill calls; BrickType and
 * EnemyPaddleType start with None, so a default-initialized field of either type reads None.
 */
using UnityEngine;

public enum BallType
{
    Normal,
    Small,
    Fire
}

public enum BrickType
{
    None,
    Red,
    Orange,
    Green,
    Blue,
    Purple,
    Metal
}

public enum EnemyPaddleType
{
    None,
    Speed,
    Crazy,
    Ultimate
}

public interface IController
{
    void Initialize();
    void Kill();
}

public enum PaddleSize
{
    Normal,
    Small,
    Large
}

public enum PowerupType
{
    Fireball,
    GrowPaddle,
    ShrinkPaddle,
    ExtraLife,
    LoseLife,
    FastBall,
    SlowBall,
    ShrinkBall,
    GrabBall,
    ThreeBall,
    FourBall,
    FiveBall
}
