/*
 * Opens the inspector-set Website address with Application.OpenURL when clicked.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour
{
    public string Website;

    public void WebsiteClick()
    {
        Application.OpenURL(Website);
    }
}
