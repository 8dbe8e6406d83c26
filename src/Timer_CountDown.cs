/*
 * Keeps the race clock in _infoRText and ends the run. Each Update first tests the end condition,
 * which is a score of 10,000,000 or the clock reaching 0 (count-down) or _totalTime (count-up).
 * The first time it holds, Update
 * sets GameManager's end and lock flags, stores the clock text as the finish time and shows the
 * result object. Otherwise, while GameManager says the game has started and is neither locked nor
 * ended, the clock moves down or up depending on _countDownGame, redrawing its text and colour
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Timer_CountDown : MonoBehaviour
{
    [Header("カウントダウンかカウントアップか？")]
    public bool _countDownGame = true;
    [Header("残り時間")]
    [SerializeField] float _totalTime = 60f;
    [Header("テキストの色を変更する時間")]
    [SerializeField] float _warningTime1 = 15f;
    [SerializeField] float _warningTime2 = 5f;
    public TMP_Text _infoRText;
    [Header("時間の元数値（しばらくpublicにしとく）")]
    public float _remainingTime;
    bool _gameEnd;
    [SerializeField]
    GameObject resaltObject;

    // Start is called before the first frame update
    void Start()
    {
        // Count-down starts full and falls; count-up starts at 0 and climbs toward _totalTime.
        if (_countDownGame)
        {
            _remainingTime = _totalTime;
        }
        else
        {
            _remainingTime = 0f;
        }
    }

    void Update()
    {
        //スコアが1000万点を超えた時のゲームオーバー
        if (GameManager.instance._score >= 10000000 || (_countDownGame ? _remainingTime <= 0f : _remainingTime >= _totalTime))//ゲームオーバー
        {
            // _gameEnd keeps this block to one run, and the flags it sets keep the timer gate
            // below closed afterwards.
            if (_gameEnd == false)
            {
                _gameEnd = true;

                GameManager.instance._gameEnd = true;
                // The text is copied as displayed, so the results screen gets the formatted string
                // rather than the float.
                GameManager.instance._hiscore10millionTime = _infoRText.text;
                GameManager.instance._countDownLock = true;

                resaltObject.SetActive(true);
                return;
            }
        }

        //ゲームスタートで起動
        if (GameManager.instance._gameStart && !GameManager.instance._countDownLock && !GameManager.instance._gameEnd)
        {
            if (_countDownGame)
            {
                _CountDownTimer();
            }
            if (!_countDownGame)
            {
                _CountUpTimer();
            }
        }
    }

    //カウントダウン
    void _CountDownTimer()
    {
        _remainingTime -= Time.deltaTime;
        //残り時間が0になったとき
        if (_remainingTime <= 0f)
        {
            _infoRText.color = Color.red;
            _infoRText.text = "TIME" + " " + " " + "UP!";
        }
        else
        {
            int minutes = Mathf.FloorToInt(_remainingTime / 60f); // 分
            int seconds = Mathf.FloorToInt(_remainingTime % 60f); // 秒
            // Example: 75.25 s gives 1, 15 and 250, shown as 01:15.250.
            int milli = Mathf.FloorToInt((_remainingTime - Mathf.Floor(_remainingTime)) * 1000);
            _infoRText.text = string.Format("{0:00}:{1:00}.{2:000}", minutes, seconds, milli);

            //残り15秒未満
            if (_remainingTime <= _warningTime1)
            {
                _infoRText.color = Color.yellow;
            }
            //残り5秒未満
            if (_remainingTime <= _warningTime2)
            {
                // Blends over the last _warningTime2 seconds: with 5 set and 2 left, (5 - 2) / 5 =
                // 0.6 of the way toward red.
                float lerpValue = ((_warningTime2 - _remainingTime) / _warningTime2);
                _infoRText.color = Color.Lerp(Color.yellow, Color.red, lerpValue);
            }
        }
    }

    //カウントアップ
    void _CountUpTimer()
    {
        _remainingTime += Time.deltaTime;
        //残り時間が満たないとき
        if (_remainingTime >= _totalTime)
        {
            _infoRText.color = Color.red;
            _infoRText.text = "TIME" + " " + " " + "UP!";
            // The value is held at the limit so the end test in Update catches it on the next
            // frame.
            _remainingTime = _totalTime;
        }
        else
        {
            int minutes = Mathf.FloorToInt(_remainingTime / 60f); // 分
            int seconds = Mathf.FloorToInt(_remainingTime % 60f); // 秒
            int milli = Mathf.FloorToInt((_remainingTime - Mathf.Floor(_remainingTime)) * 1000);
            _infoRText.text = string.Format("{0:00}:{1:00}.{2:000}", minutes, seconds, milli);

            if (_remainingTime >= _warningTime1)
            {
                _infoRText.color = Color.red;
            }
            else if (_remainingTime >= _warningTime2)
            {
                _infoRText.color = Color.yellow;
            }
        }
    }
}
