/*
 * Spawns the wave prefabs one after another as children of this object and waits until each is
 * gone before the next. It wraps back to the first wave after the last. Spawning pauses while the
 * emitter lock is set and until the rank or score threshold is reached.
 */
using UnityEngine;

public class EN_Generator: MonoBehaviour
{
    [HeaderAttribute("スタートするスコア")]
    [SerializeField] private int _startScore;
    [HeaderAttribute("スタートするRANK数値")]
    [SerializeField] private int _startRank = 1;

    public GameObject[] waves;
    private int currentWave;

    void Start()
    {
        StartCoroutine("wave");
    }

    System.Collections.IEnumerator wave()
    {
        if (waves.Length == 0)
        {
            yield break;
        }

        while (true)
        {
            // ボス戦中はエミッター停止
            if (GameManager.instance._enemyEmitterLock || GameManager.instance._gameRank < _startRank && GameManager.instance._score < _startScore)
            {
                // Because && binds tighter than ||, the lock alone pauses waves. Otherwise waves
                // are held only while both rank and score are below their thresholds. For example,
                // with startRank 3 and startScore 4000, rank 1 with score 5000 already starts
                // them.
                yield return new WaitForEndOfFrame();
                if (GameManager.instance._gameEnd) yield break;
            }
            else
            {
                // ウェーブ生成
                GameObject wave = Instantiate(waves[currentWave], transform.position, Quaternion.identity);
                // The wave itself becomes a child, so the wait below lasts until the wave object
                // is removed, not just its enemies.
                wave.transform.parent = transform;
                // ウェーブの子要素を全部倒すまで待つ
                while (transform.childCount != 0)
                {
                    yield return new WaitForEndOfFrame();
                    if (GameManager.instance._gameEnd) yield break;
                }
                // 空になったウェーブを削除
                Destroy(wave);
                currentWave++;
                // 最終ウェーブの場合
                if (waves.Length <= currentWave)
                {
                    currentWave = 0;
                }
            }
        }
    }
}
