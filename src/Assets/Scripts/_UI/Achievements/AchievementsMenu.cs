/*
 * Lists achievement icons and shows the selected one's info text: Awake collects the icons from
 * the fourth child in hierarchy order, LoadAchievements gives earned icons their earned sprites
 * from saved flags, and SelectAchievement highlights whichever icon the UI event system has
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementsMenu : MonoBehaviour
{
    public List<Achievement> AchievementIcons;
    public Text InfoText;

    private void Awake()
    {
        // Icons are appended in hierarchy order, which must match the fixed indices used in
        // LoadAchievements.
        foreach (Transform child in transform.GetChild(3))
        {
            AchievementIcons.Add(child.gameObject.GetComponent<Achievement>());
        }
    }

    // ========== Public Methods ========== //

    public void SelectAchievement()
    {
        DeselectAll();
        // Called from an icon's UI event; the selected object must carry an Achievement component.
        Achievement achievement = EventSystem.current.currentSelectedGameObject.GetComponent<Achievement>();
        achievement.Select();
        InfoText.text = achievement.Info;
    }

    public void DeselectAll()
    {
        foreach (Achievement achievement in AchievementIcons)
        {
            achievement.Deselect();
        }

        InfoText.text = string.Empty;
    }

    /// <summary>
    /// Needs at least 12 icons, indices 0 to 11, and only ever applies earned sprites, never
    /// turning an icon back to unearned.
    /// </summary>
    public void LoadAchievements()
    {
        AchievementsData achievements = Singleton<DataManager>.Instance.Data.Achievements;

        if (achievements.CollectedAllPowerups)
        {
            AchievementIcons[0].MarkEarned();
        }

        if (achievements.Collected200Lives)
        {
            AchievementIcons[1].MarkEarned();
        }

        if (achievements.Played50Games)
        {
            AchievementIcons[2].MarkEarned();
        }

        if (achievements.Broke10000Bricks)
        {
            AchievementIcons[3].MarkEarned();
        }

        if (achievements.Scored4000Points)
        {
            AchievementIcons[4].MarkEarned();
        }

        if (achievements.Scored8000Points)
        {
            AchievementIcons[5].MarkEarned();
        }

        if (achievements.Scored16000Points)
        {
            AchievementIcons[6].MarkEarned();
        }

        if (achievements.Scored32000Points)
        {
            AchievementIcons[7].MarkEarned();
        }

        if (achievements.Completed15Levels)
        {
            AchievementIcons[8].MarkEarned();
        }

        if (achievements.Completed30Levels)
        {
            AchievementIcons[9].MarkEarned();
        }

        if (achievements.Completed45Levels)
        {
            AchievementIcons[10].MarkEarned();
        }

        if (achievements.CompletedAllLevels)
        {
            AchievementIcons[11].MarkEarned();
        }
    }
}
