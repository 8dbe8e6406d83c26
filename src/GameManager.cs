/*
 * Holds the shared play state in one persistent GameManager that other components reach through
 * the static instance field: score, gauges, locks that start and stop other systems, stick
 * directions and the difficulty rank. Each frame Update clamps the score and gauges, turns both
 * analog sticks into keypad-style direction numbers, and sets the weapon and countdown locks from
 * _gameStart. It also ticks the bonus countdown and, while play is running and the player is
 * alive, raises the rank and derives the enemy bullet and speed multipliers from it. When
 * Scene_TestRoom loads, _GameSceneAwake resets the per-run values; loading Scene_Title only clears
 * the left stick value.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    //シングルトンとして使われているスクリプト
    public static GameManager instance;

    private InputActionMap _gamePlayActionMap;
    private InputActionMap _uiMenuActionMap;

    /// <summary>
    /// Starts true so nothing counts as in play before a game scene loads; _GameSceneAwake sets it
    /// false, and SceaneController hides its status boards once this is true and ignores board
    /// toggling while it is set.
    /// </summary>
    public bool _gameEnd = true; //ゲームの終了判定(EnemyAndBackGorund、GroundManagerスクリプトで使用中)
    public bool _pauseOK = true;  //ポーズの可否判定
    //プレイヤーの動きロック
    public bool _playerMoveLock = true; //プレイヤーの動き
    /// <summary>
    /// _GameProgression rewrites this every frame, true while _gameStart is false and false once it
    /// is true, so a value set elsewhere lasts only until the next Update.
    /// </summary>
    public bool _playerWeaponLock = true; // プレイヤーの武器
    /// <summary>
    /// _gaugeMaxSE plays the full-energy voice only while this is true.
    /// </summary>
    public bool _optionMoveLock = true; // プレイヤーのオプションの動き
    
    /// <summary>
    /// Rewritten every frame by _GameProgression in the same way as _playerWeaponLock.
    /// </summary>
    public bool _countDownLock = true; //外部スクリプトを起動させるスターターとして、ゲーム開始時のカウントダウンスクリプトのロックを作る
    /// <summary>
    /// _GameProgression forces this true while _gameStart is false but never clears it, so it stays
    /// true until something else sets it false.
    /// </summary>
    public bool _enemyEmitterLock = true; //外部スクリプトを起動させるスターターとして、ステージ読み込みが完了した瞬間から敵が登場し始めるためのロックを作る
    public bool _MapScrollLock = true; //外部スクリプトを起動させるスターターとして、ステージスクロールを開始するためのロックを作る


    [HeaderAttribute("ステージスタート時に必要な変数たち")]
    public bool _gameStart; //ゲーム開始時に使われている判定（1f）

    [HeaderAttribute("プレイヤーに関する変数たち")]
    //プレイヤーが操作するキャラクター(CharacterSelectorに連動している)
    public int _playerCharacter;
    //プレイヤーの移動速度
    public int _playerSpeed;
    //左スティックの角度を配列で割り出す
    public int _moveFlag;
    //左スティックのデッドゾーン(入力感度)
    public float _lStickDeadzone = 0.1f;
    //プレイヤーが右寄りの位置にいるかどうかの判断（オプションの移動範囲の制限に使う）
    public bool _PlayerPositionR;
    //プレイヤーの自機が死んでいるかどうか
    public bool _playerDeath;

    //左スティックの値
    public Vector2 _lStickInputValue;
    //プレイヤーの座標(外部スクリプト参照用)
    public Vector2 _PlayerPosition;
    //プレイヤーの座標を移動前後で判定するためにのみ使う変数
    public Vector2 _PlayerPositionBefor;

    [HeaderAttribute("オプションの向きに使う右スティックの判定用変数")]
    //右スティックの角度を配列で割り出す、_moveFlagとの違いは、移動時だけ割り出されるのではなく、常に状態を取得し続ける変数
    public int _rStickMoveFlag;
    //右スティックの値
    public Vector2 _rStickMove;

    //ゲーム隠しキャラクターの解禁状態
    public bool _secretChara;

    //シールドが壊れているかどうか
    public bool _shieldBroken;
    //エネルギーがマックスかどうか
    bool _energyMax;

    [HeaderAttribute("スコア関連")]
    //リザルトのスコア演出
    public bool _resultCalculating;//リザルト演出のロック
    //スコアを記録するための変数
    public int _score;
    //獲得経験値
    public int _experiencePoints;
    //空中敵を撃破した数
    public int _airShootDown;

    [HeaderAttribute("ステージクリア時のボーナススコア変数")]
    public int _stageClearBonus;
    public int _restTimeBonus;

    [HeaderAttribute("ハイスコア関係")]
    //2min・チャレンジステージのランク差分用数値
    public int _stage2min_Branch;
    //ハイスコア２分チャレンジをAルートで終えた時に表示する
    public int _hiscore2minA_ShootDown;
    public int _hiscore2minA_TotalExp;
    //ハイスコア２分チャレンジをBルートで終えた時に表示する
    public int _hiscore2minB_ShootDown;
    public int _hiscore2minB_TotalExp;

    [HeaderAttribute("ボーナスターゲットの変数")]
    public bool _OnBonusText;
    public GameObject _bonusTextPanel;
    public string _bonusTargetName;
    public int _bonusTargetPoints;
    //ボーナス点数表一覧の色変え用
    public int _bonusTablePoints;
    /// <summary>
    /// Seconds of bonus time left; DelairaCounter lowers it each frame and keeps
    /// _delairaBonusEnable true while it is above zero.
    /// </summary>
    public float _delairaCounter;
    public bool _delairaBonusEnable;

    //エネルギー回収の倍加数
    public int _itemMultiples;

    [HeaderAttribute("エネルギーやシールド関する変数たち")]
    //エネルギー
    public float _energyGauge = 1f;

    //シールド
    public float _shieldGauge = 1f;

    //スコアの上限設定
    public int _MaxScore = 999999990;
    //スコアの倍率変更
    public int _scoreMultipler = 1;

    //ゲームオーバーの時間をハイスコアを基に決める
    public int _hiscore2minA_Score = 57300;
    public int _hiscore2minB_Score = 76500;
    /// <summary>
    /// SceaneController overwrites this with a fixed message when the title scene is reloaded
    /// through its input action.
    /// </summary>
    public string _hiscore10millionTime = "00:00.000";

    //ExpGauge
    public float _ExpScrollMultiple = 1f;

    //ゲーム難易度計算用の倍率変数
    //値は１から始まり、10段階にしてゲームを難しくする
    //GameManagerを通してEnemySCにアタッチされる各武器に送る
    public float _enemyBulletMultiplier = 1f;
    //速度の設定
    public float _rankSpeedMultipler = 1f;
    //ゲームランク増減のタイマー
    [SerializeField] float _rankUpTimer = 600f;

    [HeaderAttribute("タイトル画面周りの変数")]
    //オートデモの転換期間
    public bool _menuEnable;

    [HeaderAttribute("その他の変数")]
    //演出（プレイ開始時のディスプレイを発光させる演出演出を強制的に終了させるための判定スイッチ
    public bool _awakeScreenCheck;

    //ゲームのランク増加（プレイヤーが損する仕組み）
    public int _gameRank;
    //uI演出ラップ学習
    public bool _uICutin;

    //ゲーム最初の起動でTargetFrameRate = 60に指定しておく
    [RuntimeInitializeOnLoadMethod]
    private static void OnRuntimeMethodLoad()
    {
        Debug.Log("Good Morning Everyone! After Scene is loaded and game is running");
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// The first GameManager to wake becomes instance and survives scene loads; any later copy
    /// destroys its own GameObject, so only one object holds this state.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    

    //シーンが移行したときにOnSceneLoadedメソッドを起動する
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a copy that Awake destroys leaves no handler on
        // the event.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded; // イベントのハンドラを解除
    }
    private void Start()
    {
        _OnBonusText = false;
    }

    // Update is called once per frame
    void Update()
    {
        //シールドゲージとエネルギーゲージの値が0〜1の間で収まるようにする
        _bonusTablePoints = Mathf.Clamp(_bonusTablePoints, 0, 7);
        // Gauges are clamped before _gaugeMaxSE reads them, so an overshoot such as 1.2 counts as
        // exactly full and the full-energy voice fires the frame the gauge reaches 1.
        _shieldGauge = Mathf.Clamp(_shieldGauge, 0f, 1f);
        _energyGauge = Mathf.Clamp(_energyGauge, 0f, 1f);

        //ゲージの一定値の時の瞬間に何かするメソッド
        _gaugeMaxSE();

        //左スティック移動時の移動先の方角の割り出し
        _MoveArrowNumbers();
        //右スティック移動の割り出し
        _RightStickAllows();
        //武器のロックを解除する
        _GameProgression();
        
        //バリエーションボーナス倍率の判定の持続
        DelairaCounter();

        //プレイヤーが右寄りにいるかどうかを判定する
        _RightPosition();

        //スコアの値が指定上限数を超えないように設定する
        _score = Mathf.Clamp(_score, 0, _MaxScore);


        //極限ランクシステム
        if (_gameStart && !_playerDeath)
        {
            // Rank grows only during live play: while _gameStart is false or the player is dead,
            // both the timer and the multipliers stay frozen at their last values.
            _GameRankSystem();
            _GameRankSystemTimer();
        }
    }
    /// <summary>
    /// シーン遷移スクリプトで使うイベント
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Scene names are matched as exact strings; any other scene leaves all state untouched, so
        // values from the previous run remain until a Scene_TestRoom load resets them.
        switch (scene.name)
        {
            case "Scene_TestRoom":
                Debug.Log("Scene_TestRoom scene loaded");
                _GameSceneAwake();    //ゲームシーンにロードされるなら、ゲームスタートシステム（シーン開始時に必要な機能のオンオフ設定群)
                break;
            //スクリプトデータが起動時の状態で残ってしまうデータの初期化
            case "Scene_Title":
            Debug.Log("Title scene loaded");
                _lStickInputValue = Vector2.zero;
                break;
            default:
                Debug.Log("Another scene loaded");
                break;
        }
    }
    //このメソッドは、ロードされたシーンがゲームシーンだった時にのみ起動し、ゲームの起動に必要な判定群を起動させたり、各スクリプトのリセットための変数操作を行う
    void _GameSceneAwake()
    {
        //リセットが必要なスクリプトの初期化設定をする機能

        //ボーナス点数Text
        _OnBonusText = false;

        //★各外部スクリプトの起動を管理する判定群★
        //ゲーム起動判定のリセットをかける
        _gameStart = false;
        //ゲームの終了状態を解く
        _gameEnd = false;
        //ポースが使えるようになる
        _pauseOK = true;

        //出撃演出
        _playerMoveLock = true;
        //敵発生の停止判定
        _enemyEmitterLock = true;
        //背景の逆スクロール起動停止判定
        _MapScrollLock = true;
        //ゲーム開始時のカウントダウン判定
        _countDownLock = true;

        //各種変数のリセット
        //ゲームのスコアリセット
        _score = 0;
        //スコアの上限をリセット
        _MaxScore = 10000000;
        //スコアの倍率(KPP)をリセット
        _scoreMultipler = 1;
        //経験値システムのリセット
        _experiencePoints = 0;
        //撃破数集計リセット
        _airShootDown = 0;

        //自機情報のリセットをする
        _playerSpeed = 0;//自機スピード
        _playerDeath = false;//生死判定

        _optionMoveLock = true;  //オプションを起動させる判定
        _energyGauge = 0.5f;     //エネルギー
        _shieldGauge = 0.9f;     //シールド
        _shieldBroken = false;   //現在シールドが壊れているかどうだか

        _bonusTablePoints = 0;   //ボーナス点数表一覧の色変え用
        _itemMultiples = 0;      //リゾルトの回収数

        //ゲームランクのリセット
        _gameRank = 0;
        // With rank 0 and both multipliers at 1, each run starts at the easiest level; the score
        // cap of 10000000 set above replaces the larger field default, and Update clamps to it.
        // _rankUpTimer is not reset, so it keeps whatever it held when the previous run ended.
        _enemyBulletMultiplier = 1f;
        _rankSpeedMultipler = 1f;

        //ポーズボタンをタイトルメニューの表示に使わせないようにする
        _menuEnable = false;
    }

    
    //ゲーム進行管理画面(スタート演出の最中、どこか行動に支障が起きないようにスクリプトをロックしておく)
    void _GameProgression()
    {
        //ゲームスタートしたら
        if (_gameStart == true)
        {
            //武器のロックを解除する
            _playerWeaponLock = false;
            //カウントダウンを止める
            _countDownLock = false;
        }
        else //ゲームスタートしていなかったら
        {
            //武器発射の抑制
            _playerWeaponLock = true;
            //敵発生の停止判定
            _enemyEmitterLock = true;
            //カウントダウンの停止する
            _countDownLock = true;
        }
    }
    /// <summary>
    /// Edge-triggered: _energyMax latches the first frame the gauge is full, so the voice and SE
    /// play once per fill, and it clears only when the gauge drops below 1. Nothing happens before
    /// _gameStart, and a fill while _optionMoveLock is false sets no latch, so the sound can still
    /// fire later if the lock turns true while the gauge is still full.
    /// </summary>
    void _gaugeMaxSE()
    {
        if (_gameStart)
        {
            //エネルギーが満タンになった時にボイス
            if (_energyGauge >= 1f && !_energyMax && _optionMoveLock)
            {
                _energyMax = true;
                //ハースフルパワーのボイス
                MusicManager.instance._PlayerVoice
                    (10, true);
                //ハースフルパワーSE
                MusicManager.instance._PlayerSystemSE
                    (8, true);
            }
            else if (_energyGauge < 1f && _energyMax)
            {
                _energyMax = false;
            }

        }
    }

    /// <summary>
    /// While the counter is above zero the bonus flag is set and the counter drops by the frame
    /// time; the frame it goes negative the flag clears and the counter returns to 0. Example: 0.01
    /// with a 0.0167 s frame becomes -0.0067, and the next frame disables the bonus. A counter
    /// landing exactly on 0 meets neither branch, leaving the flag as it was.
    /// </summary>
    void DelairaCounter()
    {
        if (_delairaCounter > 0f)
        {
            _delairaBonusEnable = true;

            _delairaCounter -= Time.deltaTime;
        }
        else if (_delairaCounter < 0)
        {
            _delairaBonusEnable = false;
            _delairaCounter = 0;
        }
    }
    /// <summary>
    /// An x of exactly 0 counts as the left side.
    /// </summary>
    void _RightPosition()
    {
        //プレイヤーが右半分寄りにいるかどうかを判断する
        if (this._PlayerPosition.x > 0)
        {
            //プレイヤーが画面の右半分寄りにいる
            this._PlayerPositionR = true;
        }
        else
        {
            //プレイヤーが画面の左半分寄りにいる
            this._PlayerPositionR = false;
        }
    }
    /// <summary>
    /// Below 255 the bullet multiplier steps up by 0.1 roughly every 10 rank points, from 1.0 at
    /// rank 0 and clamped to 3: rank 55 gives 0.9 + floor(6.5) * 0.1 = 1.5, and rank 225 gives 3.2,
    /// clamped to 3. Speed uses integer division, so it moves in 0.25 steps per 100 ranks: 1 for 0
    /// to 99, 1.25 for 100 to 199, 1.5 from 200. Rank 255 switches to fixed values of 2 and 3.5,
    /// above both clamps.
    /// </summary>
    void _GameRankSystem()
    {
        //極限のランク（極限はGameRankは　‭255‬が最大で、それ以上に増えない）
        if (_gameRank >= 255)
        {
            //極限の決まり値
            _rankSpeedMultipler = 2f;
            _enemyBulletMultiplier = 3.5f;

        }
        else
        {
            _enemyBulletMultiplier = 0.9f + Mathf.Floor(1f + _gameRank * 0.01f * 10f) * 0.1f;
            _enemyBulletMultiplier = Mathf.Clamp(_enemyBulletMultiplier, 1f, 3f);
            _rankSpeedMultipler = 1 + (_gameRank / 100) * 0.25f;
            _rankSpeedMultipler = Mathf.Clamp(_rankSpeedMultipler, 1f, 1.5f);
        }

    }
    /// <summary>
    /// Adds one rank point each time more than 3 seconds have accumulated. The serialized start
    /// value of 600 exceeds 3, so the first call raises the rank at once. The timer stops advancing
    /// at 255, so the rank stays there.
    /// </summary>
    void _GameRankSystemTimer()
    {
        //ゲームのランクは、255が最大値
        _gameRank = Mathf.Clamp(_gameRank, 0, 255);


        if (_rankUpTimer > 3) //3秒経ったら
        {
            _gameRank++;     //ゲームランクをインクリメント
            _rankUpTimer = 0; //タイマーをリセット
        }

        //ゲームランクが255まで行っていなかったら
        if (_gameRank < 255)
        {
            _rankUpTimer += Time.deltaTime; //刻む
        } 
        

    }
    
    /// <summary>
    /// Maps the left stick to keypad-style numbers: 8 up, 2 down, 4 left, 6 right, 7 up-left, 9
    /// up-right, 1 down-left, 3 down-right and 0 for none. A diagonal needs both axes beyond
    /// _lStickMax; a straight direction needs one axis at least _lStickMin with the other strictly
    /// inside plus or minus _lStickMax; the first matching branch wins. With the defaults, (0.3,
    /// 0.1) gives 6, (0.6, 0.6) gives 9, and (0.5, 0.7) gives 0 because x equal to 0.5 passes
    /// neither the diagonal test nor the straight-up test.
    /// </summary>
    void _MoveArrowNumbers()
    {
        //dic ＞ ベクトルで判断したフレーム内情報
        if (_lStickInputValue.x < -_lStickMax && _lStickInputValue.y < -_lStickMax)
        {
            instance._moveFlag = 1;
        }
        else if (_lStickInputValue.y <= -_lStickMin
            && _lStickInputValue.x > -_lStickMax && _lStickInputValue.x < _lStickMax)
        {
            instance._moveFlag = 2;
        }
        else if (_lStickInputValue.x > _lStickMax && _lStickInputValue.y < -_lStickMax)
        {
            instance._moveFlag = 3;
        }
        else if (_lStickInputValue.x <= -_lStickMin
            && _lStickInputValue.y > -_lStickMax && _lStickInputValue.y < _lStickMax)
        {
            instance._moveFlag = 4;
        }
        else if (_lStickInputValue.x >= _lStickMin
            && _lStickInputValue.y > -_lStickMax && _lStickInputValue.y < _lStickMax)
        {
            instance._moveFlag = 6;
        }
        else if (_lStickInputValue.x < -_lStickMax && _lStickInputValue.y > _lStickMax)
        {
            instance._moveFlag = 7;
        }
        else if (_lStickInputValue.y >= _lStickMin
            && _lStickInputValue.x > -_lStickMax && _lStickInputValue.x < _lStickMax)
        {
            instance._moveFlag = 8;
        }
        else if (_lStickInputValue.x > _lStickMax && _lStickInputValue.y > _lStickMax)
        {
            instance._moveFlag = 9;
        }
        else
        {
            instance._moveFlag = 0;
        }
    }
    /// <summary>
    /// Uses the same keypad numbering and first-match order as _MoveArrowNumbers, with _rStickValue
    /// as the diagonal threshold and _rStickMin as the straight threshold, and it runs every frame
    /// whatever the play state.
    /// </summary>
    void _RightStickAllows()
    {
        if (_rStickMove.x < -_rStickValue && _rStickMove.y < -_rStickValue)
        {
            instance._rStickMoveFlag = 1;
        }
        else if (_rStickMove.y <= -_rStickMin && _rStickMove.x > -_rStickValue && _rStickMove.x < _rStickValue)
        {
            instance._rStickMoveFlag = 2;
        }
        else if (_rStickMove.x > _rStickValue && _rStickMove.y < -_rStickValue)
        {
            instance._rStickMoveFlag = 3;
        }
        else if (_rStickMove.x <= -_rStickMin && _rStickMove.y > -_rStickValue && _rStickMove.y < _rStickValue)
        {
            instance._rStickMoveFlag = 4;
        }
        else if (_rStickMove.x >= _rStickMin && _rStickMove.y > -_rStickValue && _rStickMove.y < _rStickValue)
        {
            instance._rStickMoveFlag = 6;
        }
        else if (_rStickMove.x < -_rStickValue && _rStickMove.y > _rStickValue)
        {
            instance._rStickMoveFlag = 7;
        }
        else if (_rStickMove.y >= _rStickMin && _rStickMove.x > -_rStickValue && _rStickMove.x < _rStickValue)
        {
            instance._rStickMoveFlag = 8;
        }
        else if (_rStickMove.x > _rStickValue && _rStickMove.y > _rStickValue)
        {
            instance._rStickMoveFlag = 9;
        }
        else
        {
            instance._rStickMoveFlag = 0;
        }
    }
    //+++++++++++++左スティック-++++++++
    //0から始まるXYポジションの判断のために必要なインスペクタ設定した数値
    //強く押してしまうと、eight方向で左に行きたい時に押されているのが強すぎると８方向移動の判定が数値の値で取られてしまうため右と判定してしまう。
    //弱くス押して括ると移動アニメーションもろくに移行できなくなるため、強さと調整力を調整できるように調整幅を用意してみる
    //左スティックの、Deadzoneの値より下の値で、弱く押した場合を指定(changeLeftの8方向分)
    [SerializeField] float _lStickMax = 0.5f;
    //左スティックの、Deadzoneの値より上の値で、弱く押した場合を指定(changeLeftの8方向分)
    [SerializeField] float _lStickMin = 0.2f;
    //++++++++++++右スティック-++++++++

    //右スティックの数値としての差分の最大値を読む
    [SerializeField] float _rStickValue = 0.5f;
    //右スティックの数値としての差分の最小値
    [SerializeField] float _rStickMin = 0.2f;
}
