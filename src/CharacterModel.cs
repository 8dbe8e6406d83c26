/*
 * Shows the selected character's name, polling GameManager every physics step and rewriting the
 * text only when the index changes.
 */
using TMPro;
using UnityEngine;

public class CharacterModel : MonoBehaviour
{
    private TMP_Text textMeshPro;
    /// <summary>
    /// Starts at -1 so the first physics step always writes the text.
    /// </summary>
    private int previousPlayerCharacterIndex = -1; 

    void Start()
    {
        textMeshPro = GetComponent<TMP_Text>();

        if (textMeshPro != null)
        {
            textMeshPro.text = "Unknown Character";
        }
        else
        {
            Debug.LogError("TMP_Textコンポーネントがアタッチされていません。");
        }
    }

    void FixedUpdate()
    {
        int currentPlayerCharacterIndex = GameManager.instance._playerCharacter;

        if (currentPlayerCharacterIndex != previousPlayerCharacterIndex)
        {
            SetPlayerCharacterText(currentPlayerCharacterIndex);
            previousPlayerCharacterIndex = currentPlayerCharacterIndex;
        }
    }

    private void SetPlayerCharacterText(int playerCharacterIndex)
    {
        switch (playerCharacterIndex)
        {
            // Index 0 and 1 have names; any other value shows "Unknown Character".
            case 0:
                textMeshPro.text = "HUMAN";
                break;
            case 1:
                textMeshPro.text = "VIC  VIPER";
                break;
            default:
                textMeshPro.text = "Unknown Character";
                break;
        }
    }
}
