using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a score with the sprite shown when the score reaches it.
/// </summary>
[System.Serializable]
public class ScoreThreshold
{
    public int threshold;
    public Sprite image;
}

/// <summary>
/// Shows a milestone cut-in once for each score threshold. Every physics step it compares the score
/// with each threshold. Newly reached ones show their sprite and text, play a fixed voice plus a
/// random cheer, and hide the text after the animation's length.
/// </summary>
public class UI_CarnivalScoreInfo : MonoBehaviour
{
    [SerializeField] private GameObject _uiText;
    [SerializeField] private Image _uiImage;

    [SerializeField] private ScoreThreshold[] scoreThresholds;  
    private bool[] thresholdReached; 

    private Animator _uiTextAnimator;

    void Start()
    {
        _uiText.SetActive(false);
        _uiImage.gameObject.SetActive(false);
        _uiTextAnimator = _uiText.GetComponent<Animator>();
        // The reached flags sit parallel to scoreThresholds, so each threshold fires only once.
        thresholdReached = new bool[scoreThresholds.Length]; 
    }

    void FixedUpdate()
    {
        int _score = GameManager.instance._score;

        for (int i = 0; i < scoreThresholds.Length; i++)
        {
            // When several thresholds are passed in one step, each fires, and the last one's
            // sprite stays shown.
            if (_score >= scoreThresholds[i].threshold && !thresholdReached[i])
            {
                thresholdReached[i] = true;  
                _uiText.SetActive(true);
                _uiImage.gameObject.SetActive(true);
                _uiImage.sprite = scoreThresholds[i].image;

                MusicManager.instance._PlayerVoice(12, true);
                _CheerVoice();

                StopAllCoroutines(); // 前の非表示待ちを止める
                StartCoroutine(DeactivateAfterAnimation());
            }
        }
    }

    IEnumerator DeactivateAfterAnimation()
    {
        // Waits for the length of the state that layer 0 reports when the coroutine starts. Only
        // the text is hidden; the image stays visible.
        yield return new WaitForSeconds(_uiTextAnimator.GetCurrentAnimatorStateInfo(0).length);
        _uiText.SetActive(false);
    }

    void _CheerVoice()
    {
        // The integer overload excludes the upper bound, so the voice index is 13 to 19.
        int _CheerVoiceType = Random.Range(13, 20);
        MusicManager.instance._PlayerVoice(_CheerVoiceType, true);
    }
}
