/*
 * Root object written to disk as JSON by DataManager. The constructor supplies defaults: fresh
 * sound, player and achievement data, and five seeded high-score entries in descending order from
 * 500 to 10.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DataContainer
{
	public SoundData SoundSettings;
	public PlayerData Player;
	public AchievementsData Achievements;
	public List<HiScoreData> HighScores;

	public DataContainer()
	{
		SoundSettings = new SoundData();
		Player = new PlayerData();
		Achievements = new AchievementsData();

		HighScores = new List<HiScoreData>
		{
			new HiScoreData
			{
				Name = "Rowan",
				Score = 500
			},
			new HiScoreData
			{
				Name = "Milo",
				Score = 250
			},
			new HiScoreData
			{
				Name = "Tessa",
				Score = 125
			},
			new HiScoreData
			{
				Name = "Quill",
				Score = 50
			},
			new HiScoreData
			{
				Name = "Juno",
				Score = 10
			}
		};
	}
}
