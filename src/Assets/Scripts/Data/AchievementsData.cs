/*
 * Saved achievement flags, all false until set and stored through DataContainer; BrickController
 * sets Broke10000Bricks and saves at once.
 */
using System;

[Serializable]
public class AchievementsData
{
    // Powerups
    public bool CollectedAllPowerups;

    // Lives
    public bool Collected200Lives;

    // Games Played
    public bool Played50Games;

    // Bricks Broken
    public bool Broke10000Bricks;

    // High Score
    public bool Scored4000Points;
    public bool Scored8000Points;
    public bool Scored16000Points;
    public bool Scored32000Points;

    // Levels
    public bool Completed15Levels;
    public bool Completed30Levels;
    public bool Completed45Levels;
    public bool CompletedAllLevels;
}
