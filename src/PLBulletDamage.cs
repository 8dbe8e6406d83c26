/*
 * Handles a player shot striking an enemy. On a qualifying trigger hit, it takes a hit effect from
 * the shared object pool, places it at the spawn point and deactivates the shot. Each physics step
 * also switches the shot's collider off outside the screen bounds, so enemies there cannot be hit.
 */
using UnityEngine;

public class PLBulletDamage : MonoBehaviour
{
    [Header("弾の威力")]
    public int balletDamage = 1;

    [Header("跳弾のエフェクト")]
    public GameObject _hitEffect;
    public Transform _spawnPosition;
    private Collider2D _col;

    //＝＝＝ゲームオブジェクトを参照するためのフィールド群＝＝＝
    [Header("跳弾ゲームオブジェクトを参照するためのフィールド")]
    public GameObject HitEffects;
    //==============================================
    [Header("跳弾の色：0翠、1赤"), SerializeField]
    private int _hitEffrctColor;

    void Start()
    {
        _col = GetComponent<Collider2D>();
    }

    void FixedUpdate()
    {
        OffCollision2D();    //コリジョンオフの関数
    }

    //トリガーコライダで衝突を認知してEnemyタグの敵を壊す
    private void OnTriggerEnter2D(Collider2D _col)    //相手のコライダ情報を取る
    {
        if ((_col.CompareTag("AIREnemy"))||
        (_col.CompareTag("GNDEnemy"))||
        (_col.CompareTag("InfObject")))          //相手がEnemyタグだったら
        {
            EnemyHP enemyHP = _col.GetComponent<EnemyHP>();
            // A target with no EnemyHP always counts as hit; one with EnemyHP counts only when
            // _noHitChara is false.
            if((enemyHP == null) || ((enemyHP != null)&&(enemyHP._noHitChara == false)))
            {
                //オブジェクトプールから非アクティブなオブジェクトを探す
                int hitEffectPoolIndex = _hitEffrctColor;

                //弾の詮索
                GameObject objectFromPool = ObjectPoolCtrl.Instance.GetObjectFromPool(hitEffectPoolIndex);

                // When the pool hands back no effect, the shot stays active and keeps flying.
                if (objectFromPool != null)
                {
                    //見つかった非アクティブなオブジェクトを親子付けされている弾にセットする
                    objectFromPool.transform.position = _spawnPosition.position;
                    objectFromPool.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
                    objectFromPool.SetActive(true);

                    //現在の弾を非アクティブにする＝撃破
                    gameObject.SetActive(false);
                }
            }
        }
    }

    //==========================================================

    //画面外に出ていたら当たり判定を消すメソッド
    void OffCollision2D()
    {
        Vector2 _position = transform.position;
        // Collision stays off while x is outside ±20 or y is below −15 or above 14, and it is
        // re-enabled as soon as the shot is back inside.
        if((_position.y < -15f)||(_position.y > 14)||(_position.x < -20f)||(_position.x > 20f))
        {
            _col.enabled = false;
            return;
        }
        _col.enabled = true;
    }
}
