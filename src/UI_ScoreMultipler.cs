/*
 * Raises the score multiplier as experience points pass each threshold, strictly in array order.
 * Crossing the threshold at index i plays animation i + 2 and sets the multiplier to i + 2.
 */
using UnityEngine;

public class UI_ScoreMultipler : MonoBehaviour
{
    [SerializeField]
    private int[] _scoreThresholds;
    private int _currentThresholdIndex = 0;

    Animator _anim;//Animationを再生するために取得
    private bool _playedSound = false;
    void Start()
    {
        _anim = GetComponent<Animator>();//Animationを再生するために取得
    }

    void Update()
    {
        int experiencePoints = GameManager.instance._experiencePoints;
        if (_currentThresholdIndex < _scoreThresholds.Length && experiencePoints >= _scoreThresholds[_currentThresholdIndex])
        {
            // With thresholds 100 and 300 and points jumping to 350, two frames raise the
            // multiplier to 2 and then 3; sound plays only on the first, and _playedSound resets
            // on the next frame with no crossing.
            if (!_playedSound)
            {
                MusicManager.instance._PlayerSystemSE(2, true);
                PlaySounds(_currentThresholdIndex + 1);
                _playedSound = true;
            }
            _anim.Play("UI_ScoreMultipler-" + (_currentThresholdIndex + 2));
            GameManager.instance._scoreMultipler = _currentThresholdIndex + 2;
            _currentThresholdIndex += 1;
        }
        else
        {
            _playedSound = false;
        }
    }
    void PlaySounds(int index)
    {
        if (MusicManager.instance != null)
        {
            MusicManager.instance._PlayerVoice(index, true);
        }
    }
}
