/*
 * Drives the player's option craft, which is either locked (parked) or deployed to one of several
 * positions, each an Animator bool. It deploys from the right stick each frame, or from an input
 * action that toggles it using the player's movement direction. Both routes need the game started,
 * no death or game end, and at least 0.1 energy. While deployed, the shared energy gauge in
 * GameManager drains, while locked it refills, and an empty gauge forces the lock. Death and game
 * end also force the lock, and each lock change is copied to GameManager.
 */
using UnityEngine.InputSystem;
using UnityEngine;
using static GameManager;
using KanKikuchi.AudioManager;

public class OptionA : MonoBehaviour
{
    //オプションのエネルギーコントロール
    //プレイヤーの方向とオプションのモード切り替えによって、オプションの方向をアニメーターによってコントロール。

    Animator anim;
    Rigidbody2D rb;
    Collider2D cols;

    int _moveDirection;
    bool _playerDead = false;
    bool _gameEnded = false;

    private bool _opMoveLock = true;//ロック中はtrue

    /// <summary>
    /// Name of the Animator bool last set true, kept so locking can set that same bool back to
    /// false.
    /// </summary>
    string _opPositionName;

    /// <summary>
    /// Gauge units per second while locked; for example 0.25 refills from 0 to 1 in 4 seconds.
    /// </summary>
    [Header("エネルギー回復量")][SerializeField] float _opERecovery;
    /// <summary>
    /// Gauge units per second while deployed; for example 0.5 empties a full gauge in 2 seconds.
    /// </summary>
    [Header("エネルギー消費量")][SerializeField] float _opEConsumption;

    /// <summary>
    /// Starts equal to the lock, so GameManager is written only on frames where the lock actually
    /// changed.
    /// </summary>
    bool _previousOpMoveLock;

    private void Start()
    {
        //基礎コンポーネントの取得
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        cols = GetComponent<Collider2D>();

        _previousOpMoveLock = _opMoveLock;
    }
    private void Update()
    {
        if (_opMoveLock != _previousOpMoveLock)//オプションのロックのステートが変更された場合・NULLリグバグ対処
        {
            GameManager.instance._optionMoveLock = _opMoveLock; // GameManagerのインスタンスを参照
            _previousOpMoveLock = _opMoveLock;
        }

        // Passes on the frame the death flag is first seen; the else branch clears _playerDead on
        // every other frame, so the next frame can pass this test again while the flag stays set.
        if(!_playerDead && GameManager.instance._playerDeath)
        {
            _playerDead = true;
            _opMoveLock = true;
            if(_opPositionName != null) anim.SetBool(_opPositionName, false);
        }
        else
        {
            _playerDead = false;
        }

        // _gameEnded latches, so the end-of-game lock runs once.
        if(!_gameEnded && GameManager.instance._gameEnd)
        {
            _gameEnded = true;
            if(!_opMoveLock)
            {
                _opMoveLock = true;
                anim.SetBool(_opPositionName, false);
            }
        }
        // Deployment runs before the energy step, so an option deployed this frame already drains
        // on the same frame.
        _OptionControll();
        _opEnergyControll();
    }
    public void _OptionControll()
    {
        // A right-stick flag of 0 means no input; the 0.1 minimum keeps the option from deploying
        // on a nearly empty gauge.
        if (_opMoveLock && !GameManager.instance._gameEnd && !GameManager.instance._playerDeath && GameManager.instance._gameStart && GameManager.instance._rStickMoveFlag != 0 && GameManager.instance._energyGauge >= 0.1f)
        {
            SEManager.Instance.Play("SE/SFX03-OPLockOn");

            _opMoveLock = false;

            // Opposite diagonals share a bool: 1 and 3 give back-side, 4 and 6 side, 7 and 9
            // front-side. A value outside 1 to 9 unlocks without setting any bool.
            switch (GameManager.instance._rStickMoveFlag)
            {
                case 1:
                    _opPositionName = "_opPosBackSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 2:
                    _opPositionName = "_opPosBack";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 3:
                    _opPositionName = "_opPosBackSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 4:
                    _opPositionName = "_opPosSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 5:
                    _opPositionName = "_opPosNeutral";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 6:
                    _opPositionName = "_opPosSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 7:
                    _opPositionName = "_opPosFrontSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 8:
                    _opPositionName = "_opPosFront";
                    anim.SetBool(_opPositionName, true);
                    break;

                case 9:
                    _opPositionName = "_opPosFrontSide";
                    anim.SetBool(_opPositionName, true);
                    break;

                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Acts only on the started phase, so one press gives one toggle. If locked with enough energy
    /// it deploys by the movement flag, and if deployed it locks. If locked with under 0.1 energy
    /// it does nothing.
    /// </summary>
    public void _OpDirectL(InputAction.CallbackContext context)
    {
        if(GameManager.instance._gameStart && context.started && !GameManager.instance._playerDeath && !GameManager.instance._gameEnd)
        {
            _moveDirection = GameManager.instance._moveFlag;

            if(_opMoveLock && GameManager.instance._energyGauge >= 0.1f)
            {
                SEManager.Instance.Play("SE/SFX03-OPLockOn");

                _opMoveLock = false;

                // Same mapping as the right stick, plus 0, which also gives the neutral position.
                switch (_moveDirection)
                {
                    case 0:
                        _opPositionName = "_opPosNeutral";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 1:
                        _opPositionName = "_opPosBackSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 2:
                        _opPositionName = "_opPosBack";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 3:
                        _opPositionName = "_opPosBackSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 4:
                        _opPositionName = "_opPosSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 5:
                        _opPositionName = "_opPosNeutral";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName,true);
                        break;

                    case 6:
                        _opPositionName = "_opPosSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 7:
                        _opPositionName = "_opPosFrontSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 8:
                        _opPositionName = "_opPosFront";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    case 9:
                        _opPositionName = "_opPosFrontSide";//オプションをアニメーションの名前で制御する
                        anim.SetBool(_opPositionName, true);
                        break;

                    default:
                        break;
                }
            }
            else if (!_opMoveLock)
            {
                SEManager.Instance.Play("SE/SFX02-OPLockOff");

                _opMoveLock = true;
                anim.SetBool(_opPositionName, false);
            }

        }
    }

    /// <summary>
    /// Nothing clamps the gauge: it can pass 1 or drop below 0 by one frame's step. The forced lock
    /// comes on the frame after the gauge reaches 0 or less.
    /// </summary>
    private void _opEnergyControll()
    {
        if(GameManager.instance._gameStart)
        {
            if (_opMoveLock && GameManager.instance._energyGauge < 1.0f)
            {
                GameManager.instance._energyGauge += _opERecovery * Time.deltaTime;
            }
            else if (!_opMoveLock && GameManager.instance._energyGauge > 0.0f)
            {
                GameManager.instance._energyGauge -= _opEConsumption * Time.deltaTime;
            }
            else if (!_opMoveLock && GameManager.instance._energyGauge <= 0.0f)
            {
                SEManager.Instance.Play("SE/SFX02-OPLockOff");

                _opMoveLock = true;
                anim.SetBool(_opPositionName, false);
            }
        }
    }
}
