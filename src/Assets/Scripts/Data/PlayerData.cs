/*
 * Lifetime player counters saved in DataContainer; BrickController increments BricksBroken.
 */
using System;

[Serializable]
public class PlayerData
{
    public int HighestLevelBeat;
    public int GamesPlayed;
    public int BricksBroken;
    public int LivesCollected;
}
