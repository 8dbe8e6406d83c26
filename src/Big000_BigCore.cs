/*
 * Drives a large boss. It locks the enemy emitter and enters at height 8 on the side chosen by
 * _PlayerPositionR. It then steps sideways toward the player's recorded x up to 16 times, firing
 * every EN_BulletMove001 after each step, before falling off the bottom and unlocking the emitter.
 * When _isDestroyed is set, movement stops, the emitter unlocks and the destroy animation starts a
 * second later. At game end the object squashes to zero width over 0.2 s and deactivates.
 */
using System.Collections;
using UnityEngine;

public class Big000_BigCore : MonoBehaviour
{
    [HeaderAttribute("アクティブ/非アクティブにしたいゲームオブジェクト")]
    [SerializeField]
    private GameObject _partsObject;

    [HeaderAttribute("移動と待機に関する設定")]
    [SerializeField]
    private float moveDistance = 8f; // 移動距離
    [SerializeField]
    private float moveTime = 1.2f; // 移動にかかる時間
    [SerializeField]
    private float waitTime = 0.8f; // 指定位置で待機する時間

    [HeaderAttribute("弾を撃たせたいゲームオブジェクト")]
    [SerializeField]
    private GameObject[] _BulletPositionObject; // 複数の弾を撃たせる位置
    
    /// <summary>
    /// Filled in Awake index for index with _BulletPositionObject; an entry without the component
    /// stays null and is only logged.
    /// </summary>
    private EN_BulletMove001[] bulletMoveScripts; // 弾の発射スクリプトの参照
    
    private Animator _anim;

    public int _barNumber;
    /// <summary>
    /// Set true by BigCore_Core when its HP reaches 0; checked every frame here and inside the
    /// movement loops.
    /// </summary>
    public bool _isDestroyed;
    /// <summary>
    /// Makes the unlock and the delayed destroy animation in Update run only once.
    /// </summary>
    private bool _nowDestroyed;
    private Vector2 targetPosition; // 線形補間で移動する目標位置
    /// <summary>
    /// Kept so the game-end shrink starts only once.
    /// </summary>
    private Coroutine _endGameCoroutine;

    void Awake()
    {
        // 弾の位置情報を取得
        bulletMoveScripts = new EN_BulletMove001[_BulletPositionObject.Length];
        for (int i = 0; i < _BulletPositionObject.Length; i++)
        {
            bulletMoveScripts[i] = _BulletPositionObject[i].GetComponent<EN_BulletMove001>();
            if (bulletMoveScripts[i] == null)
            {
                Debug.LogError($"_BulletPositionObjectのインデックス {i} にEN_BulletMove001クラスがアタッチされていません！");
            }
        }
    }

    void Start()
    {
        // While set, EN_Generator spawns no waves.
        GameManager.instance._enemyEmitterLock = true;
        MusicManager.instance._PlayerVoice(24, true);
        // プレイヤーの位置に基づいてX座標を設定
        if (GameManager.instance._PlayerPositionR)
        {
            transform.position = new Vector2(-24, 8);
        }
        else
        {
            transform.position = new Vector2(24, 8);
        }
        StartCoroutine(MoveBasedOnPlayerPosition());
    }

    void Update()
    {
        if (_isDestroyed && !_nowDestroyed){
            GameManager.instance._enemyEmitterLock = false;
            StartCoroutine(DeactivateAfterDelay(1.0f));
            _nowDestroyed = true;
        }
        // ゲーム終了時に呼び出し
        if (GameManager.instance._gameEnd && _endGameCoroutine == null)
        {
            _endGameCoroutine = StartCoroutine(HandleGameEnd());
        }
    }

    private IEnumerator DeactivateAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        MusicManager.instance._PlayerSystemSE(11, true);
        _anim = GetComponent<Animator>();
        _anim.SetBool("_destroy", true);
    }

    private IEnumerator HandleGameEnd()
    {
        float elapsedTime = 0.0f;
        Vector3 startScale = transform.localScale;
        Vector3 targetScale = new Vector3(0, 3, 1);

        // X軸のスケールを徐々に縮小させる処理
        while (elapsedTime < 0.2f)
        {
            // The loop exits before elapsed time reaches 0.2, so the next line snaps to the exact
            // target scale.
            transform.localScale = Vector3.Lerp(startScale, targetScale, elapsedTime / 0.2f);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Only x shrinks to 0; y is forced to 3 whatever the starting scale was.
        transform.localScale = targetScale;
        gameObject.SetActive(false);
    }

    private IEnumerator MoveBasedOnPlayerPosition() 
    {
        int moveCount = 0;
        yield return new WaitForSeconds(1.5f);
        while (moveCount < 16) // 最大16回まで移動
        {
            if (_isDestroyed)
            {
                yield break;
            }
            // Heads toward the player's recorded x; when the x values are equal it moves left.
            float direction = (transform.position.x < GameManager.instance._PlayerPositionBefor.x) ? 1 : -1;
            // With the default 8, the first step is 16 units; from x -24 with the player at 0, the
            // target is x -8.
            float distance = (moveCount == 0) ? moveDistance * 2 : moveDistance; // 最初の移動時のみ2倍

            targetPosition = transform.position + new Vector3(direction * distance, 0, 0);
            float journeyLength = Vector2.Distance(transform.position, targetPosition);

            float startTime = Time.time;

            while (Vector2.Distance(transform.position, targetPosition) > 0.05f)
            {
                if (_isDestroyed)
                {
                    yield break;
                }
                // Speed is moveDistance/moveTime (8/1.2 ≈ 6.7 units/s) even on the doubled step.
                // Lerping from the current position each frame covers a growing share of the
                // remaining gap, so the 0.05 threshold is reached before the fraction hits 1.
                float distCovered = (Time.time - startTime) * (moveDistance / moveTime);
                float fractionOfJourney = distCovered / journeyLength;

                transform.position = Vector2.Lerp(transform.position, targetPosition, fractionOfJourney);
                yield return null;
            }

            // Snaps away the last few hundredths left by the threshold.
            transform.position = targetPosition;

            foreach(EN_BulletMove001 _bulletMove in bulletMoveScripts)
            {
                _bulletMove.SpawnPrefab();
            }
            
            // A higher bullet multiplier shortens the pause: 0.8 s with multiplier 2 waits 0.4 s.
            yield return new WaitForSeconds(waitTime / GameManager.instance._enemyBulletMultiplier);
            moveCount++;
        }
        
        Vector2 endPosition = new Vector2(transform.position.x, -22);
        float speed = 0.1f; // 初期スピード
        float acceleration = 0.002f; // 非常に小さい加速度

        // The fall is counted per frame, not per second. From y 8 to -22 (30 units), with speed
        // starting at 0.102 and growing 0.002 a frame, this takes about 130 frames.
        while (transform.position.y > endPosition.y)
        {
            speed += acceleration; // スピードを徐々に増加
            transform.position = new Vector2(transform.position.x, transform.position.y - speed);
            yield return null; // 次のフレームまで待つ
            // Clamping to -22 ends the loop, because y is then no longer above the end position.
            if (transform.position.y < endPosition.y)
            {
                transform.position = new Vector2(transform.position.x, endPosition.y);
            }
        }
        // Reached only if the boss was not destroyed during its moves.
        GameManager.instance._enemyEmitterLock = false;
        Destroy(gameObject);
    }

}
