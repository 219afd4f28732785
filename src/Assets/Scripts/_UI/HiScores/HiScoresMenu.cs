/*
 * Fills two parallel text columns, names and scores, one line per saved high score in stored
 * order; TrimEnd drops the final line break so no blank line is left.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HiScoresMenu : MonoBehaviour
{
    public Text NameText;
    public Text ScoreText;

    public void UpdateHiScores()
    {
        StringBuilder names = new StringBuilder();
        StringBuilder scores = new StringBuilder();
        foreach (HiScoreData hiScore in Singleton<DataManager>.Instance.Data.HighScores)
        {
            names.AppendLine(hiScore.Name);
            scores.AppendLine(hiScore.Score.ToString());
        }

        NameText.text = names.ToString().TrimEnd();
        ScoreText.text = scores.ToString().TrimEnd();
    }
}
