/*
 * Drives the player ship. A gamepad left-stick action and Input System callbacks feed movement,
 * firing, speed changes and right-stick values, and most results are written to shared fields on
 * GameManager.instance. Input lands in moveInput, FixedUpdate turns it into a position step, and
 * Update then clamps the position, fires, copies the position out and runs the invulnerability
 * timer. Firing takes bullets from an object pool and is paced by a cooldown that drops by one
 * each rendered frame. A collision while the shield is broken and no invulnerability remains marks
 * the player out, cuts the game rank and starts a five-second grace period.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Timeline;
using TMPro;
using KanKikuchi.AudioManager;
using Cysharp.Threading.Tasks;
using static UnityEngine.UI.Image;


public class PlayerController : MonoBehaviour
{
    private Animator animator;

    [Header("Player移動に関する変数")]

    [SerializeField] int _baseSpeed;
    public GameObject _speedWing;

    /// <summary>
    /// Scales _baseSpeed in FixedUpdate. OnSpeed and _SetSpeedMultiplier both write it.
    /// </summary>
    public float _speedMultiplier = 1.0f;
    /// <summary>
    /// Position in the six-step OnSpeed cycle, always 0 to 5.
    /// </summary>
    int _speedSwitch = 0;
    Vector2 moveInput;
    private InputAction moveAction;
    
    Vector2 playerPos;
    /// <summary>
    /// MovingRestrictions uses this as the limit on both sides horizontally, but the Y value only
    /// as the top of a range whose bottom is fixed at -14.
    /// </summary>
    [SerializeField] readonly float playerPosXClamp = 17.0f;
    [SerializeField] readonly float playerPosYClamp = 7.0f;

    [Header("Player武器に関する変数")]

    [SerializeField] GameObject _mazzleFlash;
    [SerializeField] ObjectPooledCtrl _objectPoolCtrl;
    /// <summary>
    /// Counted in frames rather than seconds, because Update lowers _cooldownTimer by one per
    /// frame.
    /// </summary>
    [SerializeField] float _autoFireInterval = 3.0f;
    bool _autoFireOn;

    /// <summary>
    /// A shot is allowed whenever this is zero or below, so it may keep falling between shots
    /// without effect.
    /// </summary>
    float _cooldownTimer = 0.0f;

    public GameObject firePosition;

    int _damageHitPoint;
    [SerializeField]private TMP_Text _damageHitPointText;
    [SerializeField]private GameObject _damageHitEffect;

    /// <summary>
    /// Invulnerability lasts one second after the shield breaks and five seconds after a hit;
    /// _MutekiJikan counts it down.
    /// </summary>
    float _mutekiTimer = 1.0f;
    bool _muteki = true;  //無敵判定

    void Awake()
    {
        moveInput.x = 0;
        moveInput.y = 0;

        // The action is built in code with only a gamepad left-stick binding; its performed and
        // canceled events are handled, so a released stick sets moveInput back to zero.
        moveAction = new InputAction("PlayerMove", binding: "<Gamepad>/leftStick");
        moveAction.Enable();
        moveAction.performed += _OnMovePerformed;
        moveAction.canceled += _OnMovePerformed;
        animator = GetComponent<Animator>();
    }

    void OnDestroy()
    {
        // Disabling and unsubscribing stops callbacks from reaching the destroyed component.
        moveAction.Disable();
        moveAction.performed -= _OnMovePerformed;
        moveAction.canceled -= _OnMovePerformed;
    }
   
    public void Start()
    {  
        _damageHitEffect.SetActive(false);
    }

    void Update()
    {      
        // While the move lock is on, the position is not clamped; _StartAnimationFinish clears the
        // lock.
        if (!GameManager.instance._playerMoveLock)
        {
            MovingRestrictions();
        }
        AutoFire();
        SetPlayerPosition();
        _MutekiJikan();
        // One tick per rendered frame. A higher frame rate therefore shortens the real time
        // between shots.
        _cooldownTimer --;
    }

    public void _StartAnimationSE()
    {
        SEManager.Instance.Play("SE/SFX89-XexStart");
    }

    public void _StartAnimationSE2()
    {
        SEManager.Instance.Play("SE/VOICE/VOPL01_GameStart");
    }

    public void _StartAnimationFinish()
    {
        GameManager.instance._playerMoveLock = false;
    }
    
    void _MutekiJikan()
    {
        // While the shield is broken, the grace period counts down in seconds and then ends.
        // Whenever the shield is intact, the flag and the one-second timer are reset, so every
        // break starts with a fresh second.
        if(GameManager.instance._shieldBroken && _muteki)
        {
            _mutekiTimer = Mathf.Max(0, _mutekiTimer - Time.deltaTime);
            if (_mutekiTimer <= 0)
            {
                _muteki = false;
            }
        }
        else if(!GameManager.instance._shieldBroken)
        {
            _muteki = true;
            _mutekiTimer = 1.0f;
        }
    }

    void FixedUpdate()
    {
        // At game end the input is zeroed and published, so no leftover stick value keeps feeding
        // GameManager.
        if (GameManager.instance._gameEnd)
        {
            moveInput = Vector2.zero;
            GameManager.instance._lStickInputValue = moveInput;
            animator.SetBool("_gameEnded",true);
        }
        
        // Example: input (1,0), _baseSpeed 10, multiplier 1.5 and a fixed step of 0.02 s give 0.3
        // units per physics step.
        Vector2 move = moveInput * (_baseSpeed * _speedMultiplier) * Time.fixedDeltaTime;

        if(!GameManager.instance._playerDeath && !GameManager.instance._gameEnd)
        {
            transform.position += new Vector3(move.x, move.y, 0);
        }
    }

    /// <summary>
    /// playerの移動
    /// </summary>
    public void _OnMovePerformed(InputAction.CallbackContext context)
    {
        // While locked, callbacks are ignored and the last moveInput is kept.
        if (!GameManager.instance._playerMoveLock)
        {
            moveInput = context.ReadValue<Vector2>();
            // The raw value is published before the deadzone check, so GameManager also sees small
            // values that are zeroed locally.
            GameManager.instance._lStickInputValue = moveInput;
            
            float dz = GameManager.instance._lStickDeadzone;
            
            // Example: with a deadzone of 0.2, input (0.1,0.1) has magnitude of about 0.14 and is
            // treated as zero.
            if(moveInput.magnitude < dz || context.canceled)
            {
                moveInput = Vector2.zero;
            }
        }
    }
    
    public void _SetSpeedMultiplier(float multiplier)
    {
        _speedMultiplier = multiplier;
    }

    void MovingRestrictions()
    {
        playerPos = transform.position;

        playerPos.x = Mathf.Clamp(playerPos.x,-playerPosXClamp,playerPosXClamp);
        // Vertical range is -14 to 7. Building the position from a Vector2 also sets z to 0.
        playerPos.y = Mathf.Clamp(playerPos.y,-14.0f,playerPosYClamp);
        transform.position = new Vector2(playerPos.x,playerPos.y);
    }

    void _PlayerPositonLR()
    {
        playerPos = transform.position;

        if(playerPos.x >= 0)
        {
            GameManager.instance._PlayerPositionR = true;
        }
        else
        {
            GameManager.instance._PlayerPositionR = false;
        }
    }

    /// <summary>
    /// playerの武装
    /// </summary>
    public void OnAutoFire(InputAction.CallbackContext context)
    {
        
        // Holding the button keeps auto fire on; AutoFire reads the flag each frame.
        if (context.started)
        {
            _autoFireOn = true;
        }

        if (context.canceled)
        {
            _autoFireOn = false;
        }
    }

    private void AutoFire()
    {  
        if (_autoFireOn && GameManager.instance._gameStart && !GameManager.instance._playerDeath && _cooldownTimer <= 0)
        {
            GameObject _bulletA = _objectPoolCtrl.GetPooledObject();

            // When the pool has no free bullet, the method returns before the cooldown is set, so
            // it tries again next frame.
            if (_bulletA == null)
            {
                return;
            }

            _bulletA.transform.position = firePosition.transform.position;
            _bulletA.SetActive(true);
            _mazzleFlash.SetActive(true);

            _cooldownTimer = _autoFireInterval;
        }
    }

    public void OnFire(InputAction.CallbackContext context)
    {
        // Fires once per performed callback, with a cooldown of two frames instead of
        // _autoFireInterval.
        if (GameManager.instance._gameStart && !GameManager.instance._playerDeath && context.performed && _cooldownTimer <= 0)
        {
                GameObject _bulletA = _objectPoolCtrl.GetPooledObject();

                if (_bulletA == null)
                {
                    return;
                }

                _bulletA.transform.position = firePosition.transform.position;
                _bulletA.SetActive(true);
                _mazzleFlash.SetActive(true);

            _cooldownTimer = 2;
        }
    }

    /// <summary>
    /// playerの戦術
    /// </summary>
    public void OnSpeed(InputAction.CallbackContext context)
    {
        if(!GameManager.instance._playerMoveLock)
        {
            if (context.started && !GameManager.instance._playerDeath)
            {
                // The cycle steps the multiplier 1, 1.25, 1.5, 2, 1.5, 1.25 and back to 1, with
                // _playerSpeed 0 to 3 tracking it. Stop before Play restarts the sound on quick
                // presses.
                switch (_speedSwitch)
                {
                    case 0:
                        _speedMultiplier = 1.25f;
                        GameManager.instance._playerSpeed = 1;
                        SEManager.Instance.Stop("SE/SFX08-PLSpeedUp");
                        SEManager.Instance.Play("SE/SFX08-PLSpeedUp");
                        _speedWing.SetActive(true);
                        // Only this step and step 3 set the wing scale. The other steps keep
                        // whichever orientation was set last.
                        _speedWing.transform.localScale = new Vector2(1.2f, 1.2f);
                        _speedSwitch++;
                        break;

                    case 1:
                        _speedMultiplier = 1.5f;
                        GameManager.instance._playerSpeed = 2;
                        SEManager.Instance.Stop("SE/SFX08-PLSpeedUp");
                        SEManager.Instance.Play("SE/SFX08-PLSpeedUp");
                        _speedWing.SetActive(true);
                        _speedSwitch++;
                        break;

                    case 2:
                        _speedMultiplier = 2.0f;
                        GameManager.instance._playerSpeed = 3;
                        SEManager.Instance.Stop("SE/SFX08-PLSpeedUp");
                        SEManager.Instance.Play("SE/SFX08-PLSpeedUp");
                        _speedWing.SetActive(true);
                        _speedSwitch++;
                        break;

                    case 3:
                        _speedMultiplier = 1.5f;
                        GameManager.instance._playerSpeed = 2;
                        SEManager.Instance.Stop("SE/SFX09-PLSpeedDown");
                        SEManager.Instance.Play("SE/SFX09-PLSpeedDown");
                        _speedWing.SetActive(true);
                        // The negative Y scale flips the wing for the slowing half of the cycle,
                        // until step 0 sets it upright again.
                        _speedWing.transform.localScale = new Vector2(1.2f, -1.2f);
                        _speedSwitch++;
                        break;

                    case 4:
                        _speedMultiplier = 1.25f;
                        GameManager.instance._playerSpeed = 1;
                        SEManager.Instance.Stop("SE/SFX09-PLSpeedDown");
                        SEManager.Instance.Play("SE/SFX09-PLSpeedDown");
                        _speedWing.SetActive(true);
                        _speedSwitch++;
                        break;


                    case 5:
                        _speedMultiplier = 1f;
                        GameManager.instance._playerSpeed = 0;
                        SEManager.Instance.Stop("SE/SFX09-PLSpeedDown");
                        SEManager.Instance.Play("SE/SFX09-PLSpeedDown");
                        _speedWing.SetActive(true);
                        _speedSwitch = 0;
                        break;
                }
            }
        }
        
    }

    /// <summary>
    /// playerの座標
    /// </summary>

    public void SetPlayerPosition()
    {
        // The unrounded position is stored first; the second field gets whole units, for example
        // (3.6,-2.4) becomes (4,-2).
        Vector2 _playerpos = transform.position;
        GameManager.instance._PlayerPositionBefor = _playerpos;
        float _playPosX = Mathf.Round(_playerpos.x * 1.0f) / 1.0f;
        float _playPosY = Mathf.Round(_playerpos.y * 1.0f) / 1.0f;
        _playerpos = new Vector2(_playPosX, _playPosY);
        GameManager.instance._PlayerPosition = _playerpos; 
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        // Hits count only when the shield is broken, the player is not already out and the grace
        // period has ended.
        if (GameManager.instance._shieldBroken && !GameManager.instance._playerDeath && !_muteki)
        {
            if(_col.CompareTag("AIREnemy") || _col.CompareTag("InfObject"))
            {
                UI_SystemStatusTMP.Instance.DisplayText("PLAYER OUT!!");
                _damageHitEffect.SetActive(true);
                // The counter is clamped to 0 to 999 before it is shown.
                _damageHitPoint = Mathf.Clamp(_damageHitPoint + 1, 0, 999);
                _damageHitPointText.text = _damageHitPoint.ToString();
                GameManager.instance._playerDeath = true;
                float _gameRank = GameManager.instance._gameRank;
                // Cuts the rank by 10% and rounds it, for example 57 becomes 51.3 and then 51.
                GameManager.instance._gameRank = Mathf.RoundToInt(_gameRank - _gameRank * 0.1f);
                // The collider may lack EnemyHP; in that case no enemy damage is applied.
                EnemyHP _airEnemyHP = _col.GetComponent<EnemyHP>();
                if(_airEnemyHP != null)
                {
                    _airEnemyHP._enemyHP--;
                }
                // After a hit the player gets five seconds of invulnerability in place of the
                // usual one.
                _mutekiTimer = 5.0f;
                _muteki = true;
            }

            
            
        }
    }

    public void OnRightStickMove(InputAction.CallbackContext context)
    {
        if (GameManager.instance._gameStart)
        {
            // The stick value is stored only after the game has started, but a cancel always
            // zeroes it.
            GameManager.instance._rStickMove = context.ReadValue<Vector2>();
        }

        if (context.canceled)
        {
            GameManager.instance._rStickMove.x = 0f;
            GameManager.instance._rStickMove.y = 0f;
        }
        
    }
}
