/*
 * Runs the title screen, which has a press-start state, a main menu (PLAY, OPTION, QUIT) and an
 * options page (full screen, game BGM, left stick dead zone, character). Input System callbacks
 * change the state held in _titleMenuNumber (page), _menuNumber (highlighted row), _indexNumber
 * (last row index) and GameManager._menuEnable. FixedUpdate then redraws the cursor, hint text and
 * full screen label from that state. _pushKeyOK is cleared by each accepted press and set again
 * only on button release or a centred stick, so one press or push moves one step. Settings are
 * written straight into GameManager and MusicManager.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.SceneManagement;
using KanKikuchi.AudioManager;

public class TitleManager : MonoBehaviour
{
    public GameObject _cursor;
    /// <summary>
    /// 0 is the main menu and 1 the options page; the cursor layout and the left/right handlers key
    /// off it.
    /// </summary>
    [SerializeField] int _titleMenuNumber;
    [SerializeField] int _menuNumber;
    /// <summary>
    /// Highest selectable row for MoveUp and MoveDown: 2 on the main menu, 3 on options.
    /// </summary>
    [SerializeField] int _indexNumber;
    /// <summary>
    /// Edge latch shared by the handlers; while it is false, menu presses and stick pushes are
    /// ignored.
    /// </summary>
    bool _pushKeyOK;
    /// <summary>
    /// Set once quit has been chosen; every handler except OnNavigate's re-arm checks it first, so
    /// the menu stays inert while the quit object is shown.
    /// </summary>
    bool _gameQuitFlag;
    public GameObject _gameQuitObject;

    [Header("フルスクリーン表示のTMP")]
    [SerializeField] TMP_Text resolutionText;
    public bool _enableFullScreen = false;//フルスクリーン表示の変数
    bool _titleMusicEnable=false;

    [SerializeField] GameObject _titleMenu;
    [SerializeField] GameObject _pushStartTX;

    public GameObject[] _menuObjects;

    [SerializeField] TMP_Text _jpnInfo;
    [Header("ゲーム中BGMの数")]
    public int _bgmNumber;

    float _analogDeadzone;
    [SerializeField]
    TMP_Text _analogDeadzoneTX;

    [Header("キャラモデルの数")]
    public int _plModelNumber;

    private PlayerInput playerInput;

    void Start()
    {
        // GameManager's flag means the stored full screen setting is applied only by a
        // TitleManager that starts while the flag is false, so returning to the title later does
        // not reapply it.
        if (!GameManager.instance._awakeScreenCheck)
        {
            GameManager.instance._awakeScreenCheck = true;
            LoadFullScreenState();
        }

        _pushKeyOK = true;
        _gameQuitFlag = false;
        _titleMenuNumber = 0;
        _menuNumber = 0;
        _gameQuitObject.SetActive(false);

        // Shown with two decimals, e.g. 0.15.
        _analogDeadzoneTX.text = GameManager.instance._lStickDeadzone.ToString("0.00");

        playerInput = GetComponent<PlayerInput>();
        if (playerInput != null)
        {
            // Only the Command map is on at first, so the press-start screen answers just its
            // actions until submit switches to GamePlay.
            playerInput.actions.FindActionMap("Command").Enable();
        }
    }

    private void FixedUpdate()
    {
        //フルスクリーン表示のテキスト
        if (Screen.fullScreen)
        {
            resolutionText.text = "ON";
        }
        else
        {
            resolutionText.text = "OFF";
        }

        // Cursor position and hint text follow whatever the input callbacks last set.
        _cursolMove();

        //レア機体が選べる状態なら
        if (GameManager.instance._secretChara)
        {
            _plModelNumber = 1;
        }
        else//選べる状態じゃないなら
        {
            _plModelNumber = 0;
        }
    }

    /// <summary>
    /// Turns on only the element at activeIndex and turns all others off; 0 is used for the main
    /// menu and 1 for options, and an out-of-range index hides every one.
    /// </summary>
    public void ActivateMenuObject(int activeIndex)
    {
        for (int i = 0; i < _menuObjects.Length; i++)
        {
            if (i == activeIndex)
            {
                _menuObjects[i].SetActive(true);
            }
            else
            {
                _menuObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads the PlayerPrefs key FullScreen, where 1 means on. With no key, _enableFullScreen keeps
    /// its serialized value (false by default), so the game starts windowed.
    /// </summary>
    void LoadFullScreenState()
    {
        if (PlayerPrefs.HasKey("FullScreen"))
        {
            bool isFullScreen = PlayerPrefs.GetInt("FullScreen") == 1;
            Screen.fullScreen = isFullScreen;
            _enableFullScreen = isFullScreen;
        }
        if (_enableFullScreen)
        {
            Screen.fullScreen = true;
        }
        else
        {
            Screen.fullScreen = false;
        }
    }

    public void OnButtonSubmit(InputAction.CallbackContext context)
    {
        // The first branch opens the menu from the press-start screen on any callback phase;
        // because this is an if/else, the same callback cannot also start the game.
        if (!_gameQuitFlag && !GameManager.instance._menuEnable)//1
        {
            GameManager.instance._menuEnable = true;
            playerInput.actions.FindActionMap("GamePlay").Enable();
            playerInput.actions.FindActionMap("Command").Disable();
            SEManager.Instance.Stop("SE/SFX14-TitleEnter");
            SEManager.Instance.Play("SE/SFX14-TitleEnter");
            _titleMenu.SetActive(true);
            _pushStartTX.SetActive(false);
            ActivateMenuObject(0);
            _titleMenuNumber = 0;
            _menuNumber = 0;
            _indexNumber = 2;
        }
        else if (!_gameQuitFlag && GameManager.instance._menuEnable && _titleMenuNumber == 0 && _pushKeyOK == true
            && context.started == true && _menuNumber == 0)
        {
            // A later submit with PLAY highlighted starts the game scene. The context.started
            // check keeps the performed and canceled callbacks of the opening press from reaching
            // here.
            _pushKeyOK = false;
            BGMManager.Instance.Stop();
            SEManager.Instance.Play("SE/SFX0f-UIGameStart", 0.75f);
            SceneManager.LoadScene("Scene_TestRoom");
        }

        //ボタンを押していない状態にする
        if (context.canceled == true)
        {
            // Releasing the button re-arms the latch for the next press.
            _pushKeyOK = true;
        }
    }

    public void OnMusicSelectButton(InputAction.CallbackContext context)
    {
        if (!_gameQuitFlag && GameManager.instance._menuEnable && _titleMenuNumber == 0 && _pushKeyOK == true
            && context.started == true)
        {
            _pushKeyOK = false;
            // Confirms the highlighted main menu row: 0 starts the game, 1 opens options and
            // starts the title music if it is not already playing, and 2 begins quitting. On the
            // options page _titleMenuNumber is 1, so this handler does nothing there.
            switch (_menuNumber)
            {
                case 0:
                    BGMManager.Instance.Stop();
                    SEManager.Instance.Play("SE/SFX0f-UIGameStart", 0.75f);
                    SceneManager.LoadScene("Scene_TestRoom");
                    break;
                case 1:
                    SEManager.Instance.Stop("SE/SFXa1-Sys01");
                    SEManager.Instance.Play("SE/SFXa1-Sys01");
                    ActivateMenuObject(1);
                    _titleMenuNumber = 1;
                    _menuNumber = 0;
                    // Options rows are 0..3.
                    _indexNumber = 3;
                    if (_titleMusicEnable == false)
                    {
                        BGMManager.Instance.Play("BGM/BGM-TitleMusic", 0.5f, 0, 1, true, false);
                        // The flag stops a second entry into options from restarting the track;
                        // CanselButton clears it when fading the music out.
                        _titleMusicEnable = true;
                    }
                    break;
                case 2:
                    BGMManager.Instance.FadeOut("BGM/BGM-TitleMusic", 2f);//BGM停止
                    GameManager.instance._menuEnable = false;
                    _cursor.SetActive(false);
                    _titleMenu.SetActive(false);
                    _gameQuitFlag = true;
                    _pushKeyOK = false;
                    _gameQuitObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        //ボタンを押していない状態にする
        if (context.canceled == true)
        {
            _pushKeyOK = true;
        }
    }

    public void CanselButton(InputAction.CallbackContext context)
    {
        if (!_gameQuitFlag && GameManager.instance._menuEnable == true)
        {
            // On the main menu, cancel goes back to the press-start screen and hands input back to
            // the Command map.
            if (_titleMenuNumber == 0)
            {
                //ボタンを押した状態を続ける
                if (_pushKeyOK == true && context.started == true)
                {
                    _pushKeyOK = false;
                    SEManager.Instance.Play("SE/SFX18-Cancel");
                    _pushStartTX.SetActive(true);
                    _titleMenu.SetActive(false);
                    GameManager.instance._menuEnable = false;
                    _titleMenuNumber = 0;
                    _menuNumber = 0;
                    // This value is replaced with 2 when submit reopens the menu.
                    _indexNumber = 1;

                    playerInput.actions.FindActionMap("GamePlay").Disable();
                    playerInput.actions.FindActionMap("Command").Enable();
                }
            }

            // From options, cancel returns to the main menu and fades out the title music. It
            // clears _titleMusicEnable so that reopening options starts the music again.
            if (_titleMenuNumber == 1)
            {
                //ボタンを押した状態を続ける
                if (_pushKeyOK == true && context.started == true)
                {
                    _pushKeyOK = false;
                    SEManager.Instance.Play("SE/SFX18-Cancel");
                    ActivateMenuObject(0);
                    _titleMenuNumber = 0;
                    _menuNumber = 0;
                    _indexNumber = 2;
                    BGMManager.Instance.FadeOut("BGM/BGM-TitleMusic", 2f);
                    _titleMusicEnable = false;
                }
            }
        }

        //ボタンを押していない状態にする
        if (context.canceled == true)
        {
            _pushKeyOK = true;
        }
    }

    /// <summary>
    /// Acts only on the press-start screen, with the menu closed, and opens the same quit object as
    /// the QUIT row.
    /// </summary>
    public void GameExitButton(InputAction.CallbackContext context)
    {
        //ゲーム終了したくない時に動く
        if (!_gameQuitFlag && _pushKeyOK == true && GameManager.instance._menuEnable == false
            && context.started == true)
        {
            GameManager.instance._menuEnable = false;
            _cursor.SetActive(false);
            _gameQuitFlag = true;
            _pushKeyOK = false;
            _gameQuitObject.SetActive(true);
        }
    }

    public void OnNavigate(InputAction.CallbackContext context)
    {
        // Stick or d-pad vector. A component beyond ±0.5 counts as a push, and horizontal takes
        // precedence, so a diagonal of (0.7, 0.7) is read as right.
        Vector2 stickForce = context.ReadValue<Vector2>();

        if (!_gameQuitFlag && _pushKeyOK && GameManager.instance._menuEnable)
        {
            if (stickForce.x > 0.5)
            {
                // 右へ1つ移動
                MoveRight();
            }
            else if (stickForce.x < -0.5)
            {
                //選択インデックス番号を左へ1つ移動
                MoveLeft();
            }
            else if (stickForce.y > 0.5)
            {
                //選択インデックス番号を上へ1つ移動
                MoveUp();
            }
            else if (stickForce.y < -0.5)
            {
                //選択インデックス番号を下へ1つ移動
                MoveDown();
            }
        }

        //ボタンを押していない状態にする
        if (!_pushKeyOK && Mathf.Abs(stickForce.x) <= 0.5 && Mathf.Abs(stickForce.x) >= -0.5
            && Mathf.Abs(stickForce.y) <= 0.5 && Mathf.Abs(stickForce.y) >= -0.5)
        {
            // The latch is re-armed only once both axes are back within 0.5, so holding a
            // direction moves exactly one step.
            _pushKeyOK = true;
        }
    }

    /// <summary>
    /// Right and left act only on the options page, changing the value of the highlighted row; on
    /// the main menu they just clear the latch.
    /// </summary>
    void MoveRight()
    {
        _pushKeyOK = false;
        if (_titleMenuNumber == 1)
        {
            if (_menuNumber == 0)
            {
                // The cursor sound plays only when the mode actually changes, so pushing right
                // when already in full screen is silent.
                _enableFullScreen = true;
                if (!Screen.fullScreen)
                {
                    SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                    SEManager.Instance.Play("SE/SFXa0-cursor-s");
                    Screen.fullScreen = true;
                }

            }
            if (_menuNumber == 1)
            {
                SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                SEManager.Instance.Play("SE/SFXa0-cursor-s");
                //選択インデックス番号が範囲内なら動く
                if (MusicManager.instance._bgmSelectNumber >= 0 && MusicManager.instance._bgmSelectNumber < _bgmNumber)
                {
                    // Cycles through 0.._bgmNumber: with _bgmNumber set to 4, index 4 wraps to 0.
                    MusicManager.instance._bgmSelectNumber += 1;
                }
                else//選択インデックス番号が範囲いじょうなら
                {
                    MusicManager.instance._bgmSelectNumber = 0;
                }
            }

            if (_menuNumber == 2)
            {
                if (GameManager.instance._lStickDeadzone < 0.35f)
                {
                    SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                    SEManager.Instance.Play("SE/SFXa0-cursor-s");
                    // Steps of 0.05 are capped at 0.35, e.g. 0.30 goes to 0.35; at the cap the
                    // outer check skips both the change and the sound.
                    GameManager.instance._lStickDeadzone = Mathf.Min(0.35f, GameManager.instance._lStickDeadzone + 0.05f); 
                    _analogDeadzoneTX.text = GameManager.instance._lStickDeadzone.ToString("0.00");
                }
            }

            if (_menuNumber == 3)
            {
                SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                SEManager.Instance.Play("SE/SFXa0-cursor-s");
                // Wraps past _plModelNumber back to 0, so without the secret character the value
                // stays 0.
                if (GameManager.instance._playerCharacter >= 0 && GameManager.instance._playerCharacter < _plModelNumber)
                {
                    GameManager.instance._playerCharacter += 1;
                }
                else//選択インデックス番号が範囲いじょうなら
                {
                    GameManager.instance._playerCharacter = 0;
                }
            }
        }
    }

    void MoveLeft()
    {
        _pushKeyOK = false;
        if (_titleMenuNumber == 1)
        {
            if (_menuNumber == 0)
            {
                _enableFullScreen = false;
                if (Screen.fullScreen)
                {
                    SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                    SEManager.Instance.Play("SE/SFXa0-cursor-s");
                    Screen.fullScreen = false;
                }
            }
            if (_menuNumber == 1)
            {
                SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                SEManager.Instance.Play("SE/SFXa0-cursor-s");
                if (MusicManager.instance._bgmSelectNumber <= 0)
                {
                    // Left from 0 wraps to the top index _bgmNumber, mirroring MoveRight.
                    MusicManager.instance._bgmSelectNumber = _bgmNumber;
                }
                else//選択インデックス番号が範囲いじょうなら
                {
                    MusicManager.instance._bgmSelectNumber -= 1;
                }
            }
            if (_menuNumber == 2)
            {
                //選択インデックス番号が範囲内なら動く
                if (GameManager.instance._lStickDeadzone > 0f)
                {
                    SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                    SEManager.Instance.Play("SE/SFXa0-cursor-s");
                    // Floored at 0: 0.05 goes to 0, and a further push does nothing.
                    GameManager.instance._lStickDeadzone = Mathf.Max(0f, GameManager.instance._lStickDeadzone - 0.05f);
                    _analogDeadzoneTX.text = GameManager.instance._lStickDeadzone.ToString("0.00");
                }
            }
            if (_menuNumber == 3)
            {
                SEManager.Instance.Stop("SE/SFXa0-cursor-s");
                SEManager.Instance.Play("SE/SFXa0-cursor-s");
                // Left from 0 wraps to _plModelNumber.
                if (GameManager.instance._playerCharacter <= 0)
                {
                    GameManager.instance._playerCharacter = _plModelNumber;
                }
                else//選択インデックス番号が範囲いじょうなら
                {
                    GameManager.instance._playerCharacter -= 1;
                }
            }
        }
    }
    void MoveUp()
    {
        _pushKeyOK = false;
        //選択インデックス番号が範囲内なら動く
        SEManager.Instance.Stop("SE/SFX17-Decide");
        SEManager.Instance.Play("SE/SFX17-Decide", 0.5f);

        //上へ1つ移動
        if (_menuNumber <= 0)
        {
            // Up from the top row wraps to the bottom, so on the main menu 0 becomes 2.
            _menuNumber = _indexNumber;
        }
        else//選択インデックス番号が範囲いじょうなら
        {
            _menuNumber -= 1;
        }
    }

    //下矢印が押された処理
    void MoveDown()
    {
        _pushKeyOK = false;
        //選択インデックス番号が範囲内なら動く
        SEManager.Instance.Stop("SE/SFX17-Decide");
        SEManager.Instance.Play("SE/SFX17-Decide", 0.5f);
        // Down from _indexNumber wraps to 0, so rows cycle through 0.._indexNumber.
        if (_menuNumber < _indexNumber)
        {
            //下へ1つ移動
            _menuNumber += 1;
        }
        else//選択インデックス番号が範囲いじょうなら
        {
            _menuNumber = 0;
        }
    }

    /// <summary>
    /// Called from FixedUpdate. The cursor is visible only while the menu is open, and each page
    /// and row pair has a fixed world position and Japanese hint text. A row missing from a page's
    /// switch leaves the cursor where it was.
    /// </summary>
    void _cursolMove()
    {
        if (GameManager.instance._menuEnable == true)
        {
            _cursor.SetActive(true);
        }
        else if (GameManager.instance._menuEnable == false)
        {
            _cursor.SetActive(false);
        }

        if (_titleMenuNumber == 0)
        {
            switch (_menuNumber)
            {
                //PLAYボタン
                case 0:
                    {
                        _cursor.transform.position = new Vector2(-9.5f, 9.5f);
                        //日本語翻訳
                        _jpnInfo.text = "1000万点をどれだけ早く獲得できるかを競う\n" +
                            "CARAVAN MODEをスタートします";
                    }
                    break;
                //OPTIONボタン
                case 1:
                    {
                        _cursor.transform.position = new Vector2(-9.5f, 8f);
                        //日本語翻訳
                        _jpnInfo.text = "各種設定の変更";
                    }
                    break;
                //QUITボタン
                case 2:
                    {
                        _cursor.transform.position = new Vector2(-9.5f, 5.5f);
                        //日本語翻訳
                        _jpnInfo.text = "ゲームを終了します";
                    }
                    break;
            }
        }

        if (_titleMenuNumber == 1)
        {
            switch (_menuNumber)
            {
                case 0:
                    {
                        _cursor.transform.position = new Vector2(-10f, 4.5f);
                        //日本語翻訳
                        _jpnInfo.text = "ゲーム画面のフルクリーンの設定を切り替えます";
                    }
                    break;
                case 1:
                    {
                        _cursor.transform.position = new Vector2(-10f, 2.5f);
                        _jpnInfo.text = "ゲーム中のBGMを変更します（全部作者の趣味）"+
                            "\nNo.003、No.004は得点に応じてBGMが切り替わるライブモードです";
                    }
                    break;
                case 2:
                    {
                        _cursor.transform.position = new Vector2(-10f, -1.5f);
                        _jpnInfo.text = "アナログスティックの初期位置感度を調整します\n数値を上げるとニュートラル幅が増加します" +
                            "\nクッタクタのアナログスティックでも遊びやすくなります";
                    }
                    break;
                case 3:
                    {
                        _cursor.transform.position = new Vector2(-10f, -3.5f);
                        // The hint text differs depending on whether the secret character has been
                        // unlocked.
                        if (!GameManager.instance._secretChara)
                        {
                            _jpnInfo.text = "プレイヤーのキャラクターを変更します\n" +
                                "え？他にキャラいるのって？タイトル画面であることをすると...";
                        }
                        else
                        {
                            //隠し機体が解放されていたら
                            _jpnInfo.text = "プレイヤーのキャラクターを変更します\n" +
                                "見つけるとは流石ですわ♪ あくまでオマケ要素です";
                        }
                    }
                    break;
            }
        }
    }
}
