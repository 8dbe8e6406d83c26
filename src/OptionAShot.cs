/*
 * Fires an option's shots from two object pools. Update spins the object 4 degrees per frame
 * around Y, calls AutoFire, then counts cooldownTimer down by one per frame, so the gate is
 * measured in frames, not seconds. Held auto fire and the fire button share that timer. Each shot
 * takes a bullet from objectPoolCtrl at firePosition and, at a score multiplier of 4 or more, a
 * second from objectPoolCtrlB at firePositionB.
 */
using UnityEngine;
using KanKikuchi.AudioManager;
using UnityEngine.InputSystem;

public class OptionAShot : MonoBehaviour
{
    [SerializeField] bool _bulletSound = true;

    /// <summary>
    /// Frames left before the next shot. It keeps falling below zero while idle, which the &lt;= 0
    /// test still treats as ready.
    /// </summary>
    float cooldownTimer;//弾が撃たれたという告知
    public GameObject firePosition;
    public GameObject firePositionB;
    /// <summary>
    /// Follows the auto fire action: true from started to canceled.
    /// </summary>
    private bool autoFireOn = false;

    [SerializeField]
    private ObjectPooledCtrl objectPoolCtrl = default;

    [SerializeField]
    private ObjectPooledCtrl objectPoolCtrlB = default;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void Update()
    {
        transform.Rotate(new Vector3(0, 4, 0));
        // AutoFire runs before the decrement, so after a shot sets the timer to 4, held fire lands
        // on frames N, N+4, N+8 and so on.
        AutoFire();
        //タイマーをだんだん進める
        cooldownTimer--;
    }

    public void OnAutoFire(InputAction.CallbackContext context)
    {
        {
            if (context.started)
            {
                autoFireOn = true;
            }
            if (context.canceled)
            {
                autoFireOn = false;
            }
        }
    }

    /// <summary>
    /// Requires a started game, a live player, unlocked weapons and held auto fire.
    /// </summary>
    private void AutoFire()
    {
        //スタートしていて
        //kaiPlayerDeathLockがゲームオーバーでも動く
        if (GameManager.instance._gameStart == true && GameManager.instance._playerDeath == false 
            && GameManager.instance._playerWeaponLock == false && autoFireOn == true)
        {
            //クールタイムに達したら
            if (cooldownTimer <= 0)
            {
                //ここでオブジェクトプールのところから処理してリスポーンしてもらう
                var _objectStage1 = objectPoolCtrl.GetPooledObject();
                //nullチェック
                if (_objectStage1 == null)
                {
                    // Returning here skips setting the cooldown, so the next frame asks the pool
                    // again.
                    return;
                }

                _objectStage1.transform.position = firePosition.transform.position;//発射命令が下されたときだけ動く
                _objectStage1.transform.rotation = firePosition.transform.rotation;//発射命令が下されたときだけ動く
                _objectStage1.SetActive(true);//発射命令が下されたときだけ動く

                //ゲームオーバーでも停止、ゲーム開始しても停止
                if (GameManager.instance._optionMoveLock == false && _bulletSound)
                {
                    // Sound plays only while options may move and _bulletSound is set; a
                    // multiplier of 5 picks the second shot sound.
                    if (GameManager.instance._scoreMultipler == 5)
                    {
                        SEManager.Instance.Stop("SE/SFX42-D2Shot02");
                        SEManager.Instance.Play("SE/SFX42-D2Shot02");
                    }
                    else
                    {
                        SEManager.Instance.Stop("SE/SFX41-D2Shot01");
                        SEManager.Instance.Play("SE/SFX41-D2Shot01");
                    }
                }
                if (GameManager.instance._scoreMultipler >= 4)
                {
                    //ここでオブジェクトプールのところから処理してリスポーンしてもらう
                    var _objectStage2 = objectPoolCtrlB.GetPooledObject();
                    //nullチェック
                    if (_objectStage2 == null)
                    {
                        // The first bullet is already out, but the cooldown is not set, so another
                        // volley is tried on the next frame.
                        return;
                    }

                    _objectStage2.transform.position = firePositionB.transform.position;//発射命令が下されたときだけ動く
                    _objectStage2.transform.rotation = firePositionB.transform.rotation;//発射命令が下されたときだけ動く
                    _objectStage2.SetActive(true);//発射命令が下されたときだけ動く

                }

                if (GameManager.instance._optionMoveLock == false)
                {
                    cooldownTimer = 4;//弾を撃てない状態
                }
                else//フィールド中、ゲームエンド時の処理
                {
                    //ゲームを開始しないとオプションは動かない
                    cooldownTimer = 4;//弾を撃てない状態
                }
                
            }
        }
    }

    //ボタンを押した処理
    public void OnFire(InputAction.CallbackContext context)
    {
        //スタートしていて
        //kaiPlayerDeathLockがゲームオーバーでも動く
        if (GameManager.instance._gameStart == true && GameManager.instance._playerDeath == false
            && GameManager.instance._playerWeaponLock == false
            && context.performed == true)
        {
            //クールタイムに達したら
            if (cooldownTimer <= 0)
            {
                //ここでオブジェクトプールのところから処理してリスポーンしてもらう
                var _objectStage1 = objectPoolCtrl.GetPooledObject();
                //nullチェック
                if (_objectStage1 == null)
                {
                    // As in AutoFire, an empty pool result leaves the cooldown unchanged.
                    return;
                }

                _objectStage1.transform.position = firePosition.transform.position;//発射命令が下されたときだけ動く
                _objectStage1.transform.rotation = firePosition.transform.rotation;//発射命令が下されたときだけ動く
                _objectStage1.SetActive(true);//発射命令が下されたときだけ動く

                if (GameManager.instance._scoreMultipler >= 4)
                {
                    //ここでオブジェクトプールのところから処理してリスポーンしてもらう
                    var _objectStage2 = objectPoolCtrlB.GetPooledObject();
                    //nullチェック
                    if (_objectStage2 == null)
                    {
                        return;
                    }

                    _objectStage2.transform.position = firePositionB.transform.position;//発射命令が下されたときだけ動く
                    _objectStage2.transform.rotation = firePositionB.transform.rotation;//発射命令が下されたときだけ動く
                    _objectStage2.SetActive(true);//発射命令が下されたときだけ動く

                }

                // OnFire plays no sound. It only spawns bullets and resets the shared 4-frame
                // gate, so mixing taps with auto fire cannot beat one volley every four frames.
                cooldownTimer = 4;//弾を撃てない状態
            }

        }
    }
}
