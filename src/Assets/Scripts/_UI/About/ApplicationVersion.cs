/*
 * Shows the application version from the player settings in VersionText on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplicationVersion : MonoBehaviour
{
    public Text VersionText;

    public string Version => Application.version;

    private void Awake()
    {
        VersionText.text = Version;
    }
}
