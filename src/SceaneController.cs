/*
 * Handles scene-level play actions. While play is live it adds a score bonus scaled by
 * GameManager._itemMultiples every _timerAmount seconds. It also reloads the title scene on one
 * input action and cycles two status boards on another. The boards start hidden, are hidden once
 * when GameManager._gameEnd turns true, and can be toggled only while the game has not ended.
 */
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class SceaneController : MonoBehaviour
{
    float _multipleTimer;
    //デバックコマンド
    [SerializeField] float _timerAmount = 0.05f; //コマンドの時間
    public GameObject _BonusInfomationPanel;
    public GameObject _debugs;
    [SerializeField] GameObject[] _statusBoard;

    //ステータスボードがきちんと表示されているどうか
    bool hasSetBoardsInactive = false;

    //ステータスボード表示判定
    private enum StatusBoardState { None, First, Second, Both }
    /// <summary>
    /// Each release moves to the next state: None, First, Second, Both, then back to None.
    /// </summary>
    private StatusBoardState _currentStatusBoardState = StatusBoardState.None;

    //非表示の初期設定
    // Start is called before the first frame update
    void Start()
    {
        _multipleTimer = _timerAmount;

        if (_statusBoard.Length != 0)
        {
            _statusBoard[0].SetActive(false);
        }
        if (_statusBoard.Length > 1)
        {
            _statusBoard[1].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //アイテム回収エフェクトの決着必要
        _itemMltipleScore();

        //ゲームオーバーの時のと
        if (GameManager.instance._gameEnd && !hasSetBoardsInactive)
        {
            // hasSetBoardsInactive makes this hide happen only once, and it is never cleared, so a
            // later game end handled by this same component does not hide the boards again.
            if (_statusBoard.Length != 0)
            {
                _statusBoard[0].SetActive(false);
            }
                
            if (_statusBoard.Length > 1)
            { 
                _statusBoard[1].SetActive(false);
            }    

            hasSetBoardsInactive = true;
        }
    }

    //回収高エフェクト
    void _itemMltipleScore()
    {
        // The timer bottoms out at 0 and waits there while _gameStart is false or the player is
        // dead, so the payout fires on the first live frame afterwards.
        _multipleTimer = Mathf.Max(0, _multipleTimer - Time.deltaTime);
        if (_multipleTimer == 0 && GameManager.instance._gameStart == true && GameManager.instance._playerDeath == false)
        {
            //ゲームをプレイしているなら
            GameManager.instance._score += 10 * GameManager.instance._itemMultiples;
            _multipleTimer = _timerAmount;
        }
    }

    //シーン遷移
    public void _SeceneReload(InputAction.CallbackContext context)
    {
        // Acts on the started phase only. Audio is stopped before LoadScene so nothing carries
        // over into the title scene, and loading Scene_Title also makes GameManager clear its left
        // stick value.
        if (context.started)
        {
            //遷移語に余計な動作が起きないように、bgmとSEを止める
            BGMManager.Instance.Stop();
            SEManager.Instance.Stop();
            //ゲームをリロードした時に、ゲームシーンに、直近プレイした時のタイムに、メッセージ文を入れる
            GameManager.instance._hiscore10millionTime = "HELLO  WORLD.";
            SceneManager.LoadScene("Scene_Title");
        }
    }
    //ステータスボードの表示切り替え
    //表示条件は、ゲーム中のみ
    public void _TimeAdd (InputAction.CallbackContext context)
    {
        // Acts on release, in the canceled phase, so each press advances the state once. Missing
        // or null boards are skipped one by one, so with only one board the Second state shows
        // nothing.
        if (context.canceled && !GameManager.instance._gameEnd)
        {
            // _statusBoardが定義されているかを確認
            if (_statusBoard == null)
            {
                Debug.LogError("Error: _statusBoard is null.");
                return;
            }

            switch (_currentStatusBoardState)
            {
                //切り替えるキー押した時に…
                //何も起きていなかったら第一に切り替え
                case StatusBoardState.None:
                    _currentStatusBoardState = StatusBoardState.First;
                    if (_statusBoard.Length != 0 && _statusBoard[0] != null)
                    {
                         _statusBoard[0].SetActive(true);
                    }
                       
                    if (_statusBoard.Length > 1 && _statusBoard[1] != null)
                    {
                        _statusBoard[1].SetActive(false);
                    }
                       
                    break;
                    //Firstが表示していたら…
                case StatusBoardState.First:
                    _currentStatusBoardState = StatusBoardState.Second;
                    if (_statusBoard.Length != 0 && _statusBoard[0] != null)
                    {
                        _statusBoard[0].SetActive(false);
                    }

                    if (_statusBoard.Length > 1 && _statusBoard[1] != null)
                    {
                        _statusBoard[1].SetActive(true);
                    }
                        
                    break;
                //Secondが表示していたら…
                case StatusBoardState.Second:
                    _currentStatusBoardState = StatusBoardState.Both;
                    if (_statusBoard.Length != 0 && _statusBoard[0] != null)
                    {
                        _statusBoard[0].SetActive(true);
                    }
                        
                    if (_statusBoard.Length > 1 && _statusBoard[1] != null)
                    {
                        _statusBoard[1].SetActive(true);
                    }
                        
                    break;
                    //BothでFirstとSecondが表示していたら、もう一度ボタンを押して両方消す
                case StatusBoardState.Both:
                    _currentStatusBoardState = StatusBoardState.None;
                    if (_statusBoard.Length != 0 && _statusBoard[0] != null)
                    {
                        _statusBoard[0].SetActive(false);
                    }
                        
                    if (_statusBoard.Length > 1 && _statusBoard[1] != null)
                    {
                        _statusBoard[1].SetActive(false);
                    }
                        
                    break;
            }
        }
    }
}
