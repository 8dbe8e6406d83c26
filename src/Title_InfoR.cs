/*
 * Shows GameManager's _hiscore10millionTime once at Start, and logs an error when the text
 * component or the GameManager instance is absent.
 */
using UnityEngine;
using TMPro;

public class Title_InfoR : MonoBehaviour
{
    private TMP_Text tmpText;

    void Start()
    {
        tmpText = GetComponent<TMP_Text>();
        
        if (tmpText != null && GameManager.instance != null)
        {
            tmpText.text = GameManager.instance._hiscore10millionTime.ToString();
        }
        else
        {
            if (tmpText == null)
            {
                Debug.LogError("TMP_Text component not found!");
            }
            else if (GameManager.instance == null)
            {
                Debug.LogError("GameManager instance not found!");
            }
        }
    }
}
