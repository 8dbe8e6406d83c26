/*
 * Runs a mid-boss made of several parts that each have an EnemyHP, locking the enemy emitter on
 * start. When any part reports _destroyed, it zeroes every part's HP and grants the special bonus
 * once, unless the combining step has cleared the bonus flag. _GattaiSE and
 * SetHPForFirstTwoEnemies reset part HP for the combined form. Leaving y -18..18 unlocks the
 * emitter and removes the object.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class EN_Mid0005Surazal: MonoBehaviour
{
    [SerializeField] private GameObject[] enemyObjectsWithHP;
    
    private bool _myDestroy;

    private bool _specialBonusEnable = true;
    [SerializeField] private int maxRandomValue = 1;

    public int _kaoChangeNo;
    void Awake() {
        // Integer Random.Range excludes the maximum, so this rolls 0 to maxRandomValue inclusive;
        // the default 1 gives 0 or 1.
        _kaoChangeNo = UnityEngine.Random.Range(0, maxRandomValue + 1);
    }

    void Start() {
        GameManager.instance._enemyEmitterLock = true;
        MusicManager.instance._PlayerSystemSE(10, true);
        GameManager.instance._uICutin = true;
    }

    void Update() {
        // Every entry must be non-null; GetComponent is called on each one every frame.
        foreach (GameObject obj in enemyObjectsWithHP)
        {
            EnemyHP enemyHP = obj.GetComponent<EnemyHP>();
            if (enemyHP != null && enemyHP._destroyed)
            {
                // Not latched: once a part is destroyed, this branch and SetAllDestroyed run again
                // every frame.
                _myDestroy = true;
                GameManager.instance._enemyEmitterLock = false;
                SetAllDestroyed();
                break;
            }
        }
        DestroyEnemy();
    }


    void SetAllDestroyed()
    {
        foreach (GameObject obj in enemyObjectsWithHP)
        {
            EnemyHP enemyHP = obj.GetComponent<EnemyHP>();
            if (enemyHP != null)
            {
                enemyHP._enemyHP = 0;
            }
            // Checked inside the loop, but clearing the flag keeps the bonus to the first pass
            // only.
            if (_myDestroy && _specialBonusEnable)
            {
                _specialBonusEnable = false;
                if (MusicManager.instance._hudsonSE){
                    MusicManager.instance._PlayerSystemSE(6, true);
                }
                else{
                    // スプーリアスを全滅した時に終了サウンドを鳴らす
                    MusicManager.instance._PlayerSystemSE(5, true);
                }

                BonusText.Instance.DisplayText("SPECIAL  BONUS", 80000.ToString() + "<size=24> pts</size>");
                GameManager.instance._OnBonusText = true;

                GameManager.instance._score += 78000;
            }
        }
    }
    public void SetHPForFirstTwoEnemies()
    {
        // 合体SE
        SEManager.Instance.Play("SE/SFX32-Gattai");
        EnemyHP enemyHP0 = enemyObjectsWithHP[0].GetComponent<EnemyHP>();
        if (enemyHP0 != null)
        {
            // With multiplier 3 each part gets 48 HP; at least two entries are needed.
            enemyHP0._enemyHP = 16 * GameManager.instance._scoreMultipler;
        }

        EnemyHP enemyHP1 = enemyObjectsWithHP[1].GetComponent<EnemyHP>();
        if (enemyHP1 != null)
        {
            enemyHP1._enemyHP = 16 * GameManager.instance._scoreMultipler;
        }
    }

    public void _GattaiSE(){
        // Works only before destruction. It needs at least four entries and clears the bonus flag,
        // so the combined form never gives the special bonus.
        if (!_myDestroy){
            SEManager.Instance.Play("SE/SFX32-Gattai");
            _specialBonusEnable = false;
            EnemyHP enemyHP0 = enemyObjectsWithHP[0].GetComponent<EnemyHP>();
            if (enemyHP0 != null)
            {
                enemyHP0._enemyHP = 32;
            }

            EnemyHP enemyHP1 = enemyObjectsWithHP[1].GetComponent<EnemyHP>();
            if (enemyHP1 != null)
            {
                enemyHP1._enemyHP = 32;
            }

            EnemyHP enemyHP2 = enemyObjectsWithHP[2].GetComponent<EnemyHP>();
            if (enemyHP2 != null)
            {
                enemyHP2._enemyHP = 32;
            }

            EnemyHP enemyHP3 = enemyObjectsWithHP[3].GetComponent<EnemyHP>();
            if (enemyHP3 != null)
            {
                enemyHP3._enemyHP = 32;
            }
        }
    }

    private void DestroyEnemy()
    {
        // Runs every frame after the part checks.
        if (transform.position.y < -18 || transform.position.y > 18)
        {
            GameManager.instance._enemyEmitterLock = false;
            Destroy(gameObject);
        }
    }

}
