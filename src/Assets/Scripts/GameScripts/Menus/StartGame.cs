/*
 * Records Level as CurrentLevel in DataManager's Temp data, then starts loading the Game scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {

    public int Level;

	public void StartLevel()
    {
        Debug.LogFormat("Loading level {0}...", Level);
        Singleton<DataManager>.Instance.Temp.CurrentLevel = Level;  
        SceneManager.LoadSceneAsync("Game");
    }
}
