/*
 * Spawns at a random x on the top edge and falls at a random speed. At y 10 it once picks a random
 * sideways drift. With BGM 12 selected, it plays an alternate animation and spawns an extra object
 * when its child EnemyHP is destroyed. At rank 255 its bullet emitter has ignorePlayerCondition
 * set.
 */
using UnityEngine;

public class EZ_Zako0005: MonoBehaviour
{
    [HeaderAttribute("親父マンの移動スピードの最小値と最大値")]
    [SerializeField] private int minY = 6;
    [SerializeField] private int maxY = 8;
    private float _moveY;
    [HeaderAttribute("動きにランクによるスピードを乗算するか？")]
    [SerializeField] private bool _useSpeedMultiple;
    private bool _xChange;
    private int _moveChangePositionY = 10;
    private int _randomX;
    private EnemyHP enemyHP;
    [HeaderAttribute("親父マン関連の変数")]
    [SerializeField] private GameObject _oyajimanChanger;
    [SerializeField] private GameObject _oyajimanDestroySporn;
    private EN_BulletMove001 enBulletMove;
    private Animator _anim;
    private bool _yarareta;

    void Start()
    {
        _anim = _oyajimanChanger.GetComponent<Animator>();

        if (MusicManager.instance._bgmSelectNumber == 12){
            _anim.Play("EN_Zako0005-OyajiMan");
        }
        // Integer Random.Range gives x from -20 to 19; the spawn position passed in is overridden.
        transform.position = new Vector3(Random.Range(-20, 20), 18, 0);
        // Integer range, so the defaults give 6 or 7, never 8.
        _moveY = Random.Range(minY, maxY);
        if (_useSpeedMultiple) _moveY *= GameManager.instance._rankSpeedMultipler;
        _randomX = 0;
        enemyHP = GetComponentInChildren<EnemyHP>();
        enBulletMove = GetComponentInChildren<EN_BulletMove001>();
        // Assumes an EN_BulletMove001 exists in a child.
        if(GameManager.instance._gameRank == 255){
            enBulletMove.ignorePlayerCondition = true;
        }
    }

    void Update()
    {
        _OyajiManDestroy();
        transform.Translate(new Vector3(_randomX, -_moveY, 0) * Time.deltaTime);

        // The !_xChange guard picks the drift once; Translate moves in local space.
        if (transform.position.y <= _moveChangePositionY && !_xChange)
        {
            _xChange = true;
            // Drift from -8 to 7 units per second.
            _randomX = Random.Range(-8, 8);
        }
    }

    private void _OyajiManDestroy(){
        // _yarareta limits the extra spawn to one.
        if (!_yarareta && MusicManager.instance._bgmSelectNumber == 12){
            if (enemyHP._destroyed){
                _yarareta = true;
                Instantiate(_oyajimanDestroySporn,transform.position,Quaternion.identity);
            }
        }
    }
}
