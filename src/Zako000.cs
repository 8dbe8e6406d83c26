/*
 * Moves a basic enemy along a fixed path once its EnemyHP signals the start: straight down,
 * sideways toward the player's side, then diagonally back, and after dropping low it rises for
 * good. The path is kept in enemyPos, and the transform is rewritten from it every frame with z
 * forced to 0. Speed can be scaled by the rank multiplier at spawn.
 */
using UnityEngine;

public class Zako000 : MonoBehaviour
{
    [SerializeField]
    private float speed;//速度
    [Header("動きにランクによるスピードを乗算するか？")]
    [SerializeField]
    private bool _useSpeedMultiple;
    private float deadZone = 22;//敵の消去X座標
    private Vector2 _PlayerPosition;

    private Vector3 enemyPos;
    private bool moveChange;
    private bool movereturn;
    private float cooldownTimer = 0.5f;
    private bool _positionCheck = true;
    private float vx = 1.0f;

    EnemyHP enemyHP;

    void Start()
    {
        enemyHP = GetComponent<EnemyHP>();
        _PlayerPosition = GameManager.instance._PlayerPosition;
        // enemyPos is the only source of position, so changes made to the transform elsewhere are
        // overwritten on the next frame.
        enemyPos = transform.position;
        _positionCheck = true;
        if (_useSpeedMultiple)
        {
            speed *= GameManager.instance._rankSpeedMultipler;
        }
    }

    void Update()
    {
        if (enemyHP._moveStart)//開始命令をEnemyHPから受け取ったら動き始める
        {
            if (_positionCheck)//プレイヤーの位置を１回だけ確認して右に出現したら左へ、左なら右へ出現するような調整をする
            {
                _PlayerPosition = GameManager.instance._PlayerPosition;
                if (enemyPos.x > _PlayerPosition.x)
                {
                    // vx starts at +1, so an enemy spawned right of the player slides left and one
                    // at or left of it slides right.
                    vx = -vx;
                }
                _positionCheck = false;
            }
            // Once movereturn is set it never clears, so the enemy climbs from then on.
            if (movereturn && moveChange)
            {
                enemyPos += new Vector3(0f, 1f, 0f) * speed * Time.deltaTime;
            }
            else if (!movereturn && moveChange)
            {
                // For the first cooldownTimer seconds the enemy moves sideways at full speed;
                // after that it heads down at half horizontal speed back the other way.
                enemyPos += cooldownTimer < 0f ? new Vector3(-vx * 0.5f, -1f, 0f) * speed * Time.deltaTime :
                    new Vector3(vx, 0f, 0f) * speed * Time.deltaTime;
                cooldownTimer -= Time.deltaTime;
            }
            else
            {
                enemyPos += new Vector3(0f, -1f, 0f) * speed * Time.deltaTime;
            }

            if (!movereturn && enemyPos.y < -14f)
            {
                movereturn = true;
                moveChange = true;
            }//Ｙが-14より下に移動したら上に動くように調整する

            if (!moveChange && !movereturn && enemyPos.y < 7)
            {
                moveChange = true;
                // A higher rank shortens the sideways burst: with a multiplier of 2 it lasts 0.25
                // seconds instead of 0.5.
                cooldownTimer = 0.5f / GameManager.instance._rankSpeedMultipler;
            }//Ｙが7より下に移動したら左右に移動するように調整する
        }
        transform.position = new Vector3(enemyPos.x, enemyPos.y, 0f);
    }

    private void ScreenFrip()
    {
        if (transform.position.x < -deadZone || transform.position.x > deadZone)
        {
            enemyPos.x = Mathf.FloorToInt(enemyPos.x) * -1;
        }
        transform.position = new Vector3(enemyPos.x, enemyPos.y, 0f);
    }

    public void _DeleteExplosion()//Animation命令
    {
        Destroy(gameObject);
    }
}
