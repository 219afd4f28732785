/*
 * Switches between the menu panels by hiding every panel and then showing one, and syncs sound
 * settings with saved data: Awake pushes the saved volumes and mute state into SoundManager before
 * starting menu music, and ShowMain copies the current values back and saves them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class MenuManager : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject LevelSelect;
    public GameObject HiScoresMenu;
    public GameObject NewHiScoreMenu;
    public GameObject AchievementsMenu;
    public GameObject SettingsMenu;
    public GameObject HelpMenu;
    public GameObject CreditsMenu;
    public GameObject UnityLogo;
    public AudioClip MenuMusic;

    private void Awake()
    {
        // Initialize sound volume.
        Singleton<SoundManager>.Instance.MusicVolume = Singleton<DataManager>.Instance.Data.SoundSettings.Music;
        Singleton<SoundManager>.Instance.SoundFXVolume = Singleton<DataManager>.Instance.Data.SoundSettings.SoundFX;
        Singleton<SoundManager>.Instance.Mute = Singleton<DataManager>.Instance.Data.SoundSettings.Muted;

        // Start music.
        Singleton<SoundManager>.Instance.PlayMusic(MenuMusic);
    }

    // ========== Public Methods ========== //

    public void ShowMain()
    {
        HideMenus();
        MainMenu.SetActive(true);

        // Returning to the main menu is where sound changes made in Settings get persisted.
        Singleton<DataManager>.Instance.Data.SoundSettings.Music = Singleton<SoundManager>.Instance.MusicVolume;
        Singleton<DataManager>.Instance.Data.SoundSettings.SoundFX = Singleton<SoundManager>.Instance.SoundFXVolume;
        Singleton<DataManager>.Instance.Data.SoundSettings.Muted = Singleton<SoundManager>.Instance.Mute;
        Singleton<DataManager>.Instance.Save();
    }

    public void ShowLevelSelect()
    {
        // Level buttons and high scores are rebuilt before their panel is shown, so they reflect
        // the latest saved progress.
        LevelSelect.GetComponent<LevelSelectMenu>().SetLevels();
        HideMenus();
        LevelSelect.SetActive(true);
    }

    public void ShowHiScores()
    {
        HiScoresMenu.GetComponent<HiScoresMenu>().UpdateHiScores();
        HideMenus();
        HiScoresMenu.SetActive(true);
    }

    public void ShowNewHiScore()
    {
        HideMenus();
        NewHiScoreMenu.SetActive(true);
    }

    public void ShowAchievements()
    {
        HideMenus();
        AchievementsMenu.SetActive(true);
        // The panel is activated first so its Awake, which runs on first activation, has filled
        // the icon list before LoadAchievements indexes it.
        AchievementsMenu.GetComponent<AchievementsMenu>().LoadAchievements();
        // On the first opening the icons' Start has not run yet, so their Deselect does nothing
        // here and Start hides the highlight instead.
        AchievementsMenu.GetComponent<AchievementsMenu>().DeselectAll();
    }

    public void ShowSettings()
    {
        HideMenus();
        SettingsMenu.SetActive(true);
    }

    public void ShowHelp()
    {
        HideMenus();
        HelpMenu.SetActive(true);
    }

    public void ShowCredits()
    {
        HideMenus();
        CreditsMenu.SetActive(true);
        // The logo is shown only with the credits; HideMenus hides it with the panels.
        UnityLogo.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    // ========== Private Methods ========== //

    private void HideMenus()
    {
        MainMenu.SetActive(false);
        LevelSelect.SetActive(false);
        HiScoresMenu.SetActive(false);
        NewHiScoreMenu.SetActive(false);
        AchievementsMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        HelpMenu.SetActive(false);
        CreditsMenu.SetActive(false);
        UnityLogo.SetActive(false);
    }
}
