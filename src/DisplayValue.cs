/*
 * Draws debug labels in the top-left corner with experience points and the air shoot-down count,
 * read from the first GameManager found at Start.
 */
using UnityEngine;

public class DisplayValue : MonoBehaviour
{
    public GameManager _gameManager;
    
    void Start()
    {
        _gameManager = FindObjectOfType<GameManager>();
    }

    void OnGUI()
    {
        // No labels are drawn when no GameManager was found.
        if (_gameManager != null)
        {
            GUI.Label(new Rect(10, 10, 200, 20), "Experience Points: " + _gameManager._experiencePoints);
            GUI.Label(new Rect(20, 30, 200, 20), "(600 and 1200 over OPShot Level up)");
            GUI.Label(new Rect(10, 50, 200, 20), "Air Shoot Down: " + _gameManager._airShootDown);
        }
    }
}
