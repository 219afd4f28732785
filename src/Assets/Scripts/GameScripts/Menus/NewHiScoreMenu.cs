/*
 * Screen for entering a name after a game whose FinalScore beats a saved high score. Start sends
 * the player to the main menu when no entry is beaten. SaveHiScore stores the entry, saves
 * DataManager's data and clears FinalScore. TextChanged keeps Done disabled until a name is typed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewHiScoreMenu : MonoBehaviour {

    public Text ScoreText;
    public Text NameText;
    public Button DoneButton;
    public MenuManager MenuManager;

	private void Start () {
        if (!CheckScore())
        {
            // ShowMain does not return early here, so the score text below is still set.
            MenuManager.ShowMain();
        }

        ScoreText.text = Singleton<DataManager>.Instance.Temp.FinalScore.ToString();
    }

    public void TextChanged(string text)
    {
        if (text.Trim() != string.Empty)
        {
            DoneButton.interactable = true;
        }
        else
        {
            DoneButton.interactable = false;
        }
    }

    public void SaveHiScore()
    {
        var highScores = Singleton<DataManager>.Instance.Data.HighScores;
        var newHiScore = new HiScoreData
        {
            Name = NameText.text.Trim(),
            Score = Singleton<DataManager>.Instance.Temp.FinalScore
        };

        // Assumes HighScores is sorted high to low and keeps its length: [500,300,100] with 400
        // inserts at index 1 and drops 100; a tie displaces nothing.
        for (int i = 0; i < highScores.Count; i++)
        {
            var hiScore = highScores[i];

            if (Singleton<DataManager>.Instance.Temp.FinalScore > hiScore.Score)
            {
                highScores.Insert(i, newHiScore);
                highScores.RemoveAt(highScores.Count - 1);
                break;
            }
        }

        Singleton<DataManager>.Instance.Save();
        Singleton<DataManager>.Instance.Temp.FinalScore = 0;
        MenuManager.ShowMain();
    }

    private bool CheckScore()
    {
        var highScores = Singleton<DataManager>.Instance.Data.HighScores;

        // Scans from the lowest entry; an empty list returns false.
        for (int i = highScores.Count - 1; i >= 0; i--)
        {
            var hiScore = highScores[i];

            if (Singleton<DataManager>.Instance.Temp.FinalScore > hiScore.Score)
                return true;
        }
        return false;
    }
}
