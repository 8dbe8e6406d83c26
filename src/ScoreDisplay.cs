/*
 * Mirrors GameManager's score into two labels each frame, one with at least two digits and one
 * padded to nine, both clamped to _MaxScore.
 */
using TMPro;
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI scoreTextBack;

    void Start()
    {
        scoreText.text = "00";
        scoreTextBack.text = "000000000";
    }

    void Update()
    {
        int _score = GameManager.instance._score;

        // A score of 0 or below leaves the labels unchanged. Example: 1234 shows as "1234" and
        // "000001234".
        if(_score > 0)
        {
            scoreText.text = Mathf.Clamp(_score, 0, GameManager.instance._MaxScore).ToString("00");
            scoreTextBack.text = Mathf.Clamp(_score, 0, GameManager.instance._MaxScore).ToString("000000000");
        }
    }
}
