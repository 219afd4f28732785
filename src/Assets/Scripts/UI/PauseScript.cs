/*
 * Pause button that flips GameManager's pause state and shows the sprite for the opposite action.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour {

    private Image _buttonImage;
    public Sprite PauseSprite;
    public Sprite PlaySprite;

    private void Awake()
    {
        _buttonImage = GetComponent<Image>();
    }

    public void TogglePause()
    {     
        // IsPaused is read before Pause changes it; resuming shows PauseSprite, pausing shows
        // PlaySprite.
        if (GameManager.Instance.IsPaused)
        {
            _buttonImage.sprite = PauseSprite;
            GameManager.Instance.Pause(false);
        }
        else
        {
            _buttonImage.sprite = PlaySprite;
            GameManager.Instance.Pause(true);
        }
    }
}
