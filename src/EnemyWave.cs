/*
 * The parent for one wave of enemies. SpawnNext and RandomSpawnNext each instantiate the next
 * prefab from the list as a child. SpawnNext places it at spawnPoint, optionally mirrored in x on
 * every call; RandomSpawnNext places it at a random x on a fixed row. Once _AllEnemyOutput has
 * been called, Update destroys the wave when it has no children or when all of them are inactive.
 * Start plays the named animation only when GameManager's _PlayerPositionR is set, and can scale
 * animator speed by the rank multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyWave : MonoBehaviour
{
    public Vector2 spawnPoint;
    public List<GameObject> prefabs; // List of prefabs to be instantiated
    /// <summary>
    /// The index of the next prefab. Both spawn methods share it, so together they still walk the
    /// list only once.
    /// </summary>
    private int spawnNum = 0; // Number of prefabs to be instantiated
    private Animator anim;
    public string animationName;

    [SerializeField]
    private bool _allEnemyOutput;
    [Header("動きにランクによるスピードを乗算するか？")]
    [SerializeField]
    private bool _useSpeedMultiple = false;
    [Header("左右交互に出させたい時")]
    [SerializeField]
    private bool _ChangeOutput = false;
    [Header("ランダムな位置に出現させたい時")]
    [SerializeField]
    private bool _randomOutput = false;
    public Vector2 _randomSpawnPoint;

    void Start()
    {
		anim = GetComponent<Animator>();
		if (!string.IsNullOrEmpty(animationName) && GameManager.instance._PlayerPositionR)
		{
			anim.Play(animationName);
		}
        if(_useSpeedMultiple)
        {
            anim.speed = GameManager.instance._rankSpeedMultipler;
        }

	}
    void Update()
    {
        // 全ての敵がステージに出現した時は、Wave（親オブジェクト）を削除する
        if (_allEnemyOutput)
        {
            // 子オブジェクトの数
            int children = transform.childCount;
            // 子オブジェクトがない時は削除
            if(children == 0)
            {
                Destroy(gameObject);
                return;
            }
            // 全ての子オブジェクトが非アクティブ判定を行う
            bool allInactive = true;
            for (int i = 0; i < children; i++)
            {
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    allInactive = false;
                    break;
                }
            }

            // 全ての子オブジェクトが非アクティブなら親オブジェクトを削除
            if (allInactive)
            {
                Destroy(gameObject);
            }
        }        
    }
	public void _AllEnemyOutput()
	{
        _allEnemyOutput = true;
	}
    public void SpawnNext()
    {
        if(_ChangeOutput)
        {
            // The flip comes before spawning: with spawnPoint.x at 5, the first enemy appears at
            // -5 and the second at 5.
            spawnPoint.x *= -1;
        }
        if(spawnNum < prefabs.Count)
        {
            GameObject spawnedPrefab = Instantiate(prefabs[spawnNum], spawnPoint, Quaternion.identity);
            // Parenting the enemy here is what lets Update's child check see when the wave is
            // over.
            spawnedPrefab.transform.SetParent(transform);
            spawnNum += 1;
        }
    }
    public void RandomSpawnNext()
    {
        if (_randomOutput)
        {
            if (spawnNum < prefabs.Count)
            {
                // _randomSpawnPointのxから-xまで
                float randomX = Random.Range(-_randomSpawnPoint.x, _randomSpawnPoint.x);

                // 現在のy座標も変更せず、新しい座標をVector2で作成
                Vector2 newSpawnPosition = new Vector2(randomX, _randomSpawnPoint.y);

                GameObject spawnedPrefab = Instantiate(prefabs[spawnNum], newSpawnPosition, Quaternion.identity);
                spawnedPrefab.transform.SetParent(transform);
                spawnNum += 1;
            }
        }
    }
}
