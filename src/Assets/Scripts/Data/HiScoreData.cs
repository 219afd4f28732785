/*
 * One saved high-score entry, a name and score with defaults.
 */
using System;

[Serializable]
public class HiScoreData
{
    public string Name = "Rowan";
    public int Score = 500;
}
