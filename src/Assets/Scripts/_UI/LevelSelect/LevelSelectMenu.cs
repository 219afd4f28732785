/*
 * Rebuilds the level buttons each time it is called, one per unlocked level, each wired to its own
 * StartGame component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectMenu : MonoBehaviour
{
    public GameObject TemplateButton;
    public GameObject ScrollContent;
    public int MaxLevel = 55;

    public void SetLevels()
    {
        // Blow away old buttons.
        ScrollContent.GetChildren().ForEach(button =>
        {
            Destroy(button);
        });

        // Create a new set of buttons.
        for (int i = 1; i <= Singleton<DataManager>.Instance.Data.Player.HighestLevelBeat + 1 && i <= MaxLevel; i++)
        {
            // Unlocked means up to one past HighestLevelBeat, capped at MaxLevel: with 0 beaten
            // only level 1 appears, with 55 beaten levels 1 to 55.
            GameObject button = Instantiate(TemplateButton);
            Text buttonText = button.GetComponentInChildren<Text>();
            buttonText.text = $"Level {i}";
            StartGame script = button.GetComponent<StartGame>();
            script.Level = i;

            button.GetComponent<Button>().onClick.AddListener(script.StartLevel);
            button.transform.SetParent(ScrollContent.transform, false);
        }
    }
}
