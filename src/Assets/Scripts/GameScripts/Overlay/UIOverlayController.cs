/*
 * Drives the in-game HUD: score, multiplier, lives shown as ball icons, and timed text effects for
 * pause, game over, level start and info messages. The fade and blink helpers run as coroutines
 * started on this component, so they stop if its GameObject is deactivated or destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Common;

public class UIOverlayController : MonoBehaviour
{
    public Text ScoreText;
    public Text MultiplierText;
    public Text PauseText;
    public Text GameText;
    public Text LevelNameText;
    public Text InfoText;

    public Button ResumeButton;
    public Button QuitButton;

    public List<Image> BallImages;

    public void SetScore(int score)
    {
        ScoreText.text = score.ToString();
    }

    public void SetMultiplier(int multiplier)
    {
        MultiplierText.text = multiplier.ToString();
    }

    public void DisplayPauseText(bool display)
    {
        // Pausing fades in its text over 0.25 seconds and shows Quit and Resume; unpausing
        // reverses both.
        if (display)
        {
            StartCoroutine(PauseText.FadeIn(0.25f, true));
            QuitButton.gameObject.SetActive(true);
            ResumeButton.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(PauseText.FadeOut(0.25f, true));
            QuitButton.gameObject.SetActive(false);
            ResumeButton.gameObject.SetActive(false);
        }
    }

    public void DisplayGameOver()
    {
        GameText.text = "Game Over";
        StartCoroutine(GameText.FadeIn(1, false));
        // Quit appears after one second, once the one-second Game Over fade has run.
        StartCoroutine(Delay.Execute(1, () => {
            QuitButton.gameObject.SetActive(true);
        }));
    }

    public void DisplayLevelStart(int levelNum, string levelName)
    {
        GameText.text = string.Format("Level {0} Start", levelNum);
        LevelNameText.text = levelName;
        StartCoroutine(GameText.FadeInAndOut(0.5f, 0.5f));
        StartCoroutine(LevelNameText.FadeInAndOut(0.5f, 0.5f));
    }

    public void DisplayInfoText(string text)
    {
        InfoText.text = text;
        StartCoroutine(InfoText.Blink(5f, 0.05f, 0.2f, 0.2f));
    }

    public void SetLives(int numLives)
    {
        // Icon i shows when i < numLives: with three icons and 2 lives the first two show, and 0
        // hides all.
        for (int i = 0; i < BallImages.Count; i++)
        {
            BallImages[i].enabled = i < numLives;
        }
    }

}
