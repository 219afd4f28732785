/*
 * Drives one achievement icon: its first child is a selection highlight, hidden in Start and
 * toggled by Select and Deselect, which do nothing before Start, and MarkEarned swaps the Image
 * sprite to Earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    private GameObject _selection;

    public Sprite Earned;
    public string Info;

    private void Start()
    {
        _selection = transform.GetChild(0).gameObject;
        Deselect();
    }

    // ========== Public Methods ========== //

    public void Select()
    {
        if (_selection != null)
        {
            _selection.SetActive(true);
        }
    }

    public void Deselect()
    {
        if (_selection != null)
        {
            _selection.SetActive(false);
        }
    }

    public void MarkEarned()
    {
        Image image = GetComponent<Image>();
        image.sprite = Earned;
    }
}
