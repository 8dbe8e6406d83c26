/*
 * Switches to the next medley track each time the score reaches the next threshold, by fading out
 * the current BGM and then activating the next object in _medlayBGM. Start leaves only the first
 * object active.
 */
using KanKikuchi.AudioManager;
using UnityEngine;


public class BGM_SB : MonoBehaviour
{
    //ストーリー性のあるBGMの切り替え
    //どのタイミングで切り替えるかの変数を保持
    [SerializeField]
    private int[] _scoreThresholds;
    //デバック用
    [SerializeField]
    private bool _processed = false;
    [SerializeField]
    private int _currentIndex = 0;
    [SerializeField]
    private GameObject[] _medlayBGM;

    void Start()
    {
       
        //使わないBGMのオブジェクトを非表示にしておく
        _processed = true;
        for (int i = 1; i < _medlayBGM.Length; i++)
        {
            _medlayBGM[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        //全てのしきい値が処理された場合（ボスはラスト一曲だから除去）
        if (_currentIndex >= _scoreThresholds.Length)
        {
            return;
        }
        //プレイヤーのスコアが基準値を越えたら
        if (_processed && GameManager.instance._score >= _scoreThresholds[_currentIndex])
        {
            _processed = false;
            _currentIndex++;
            ProcessScoreThreshold();
        }
    }

    //BGMの種類変更の処理
    void ProcessScoreThreshold()
    {
        BGMManager.Instance.FadeOut(1f, () =>
        {
            _medlayBGM[_currentIndex].SetActive(true);
            _processed = true;
        });
    }
}
