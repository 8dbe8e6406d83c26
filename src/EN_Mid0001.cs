/*
 * Once its EnemyHP reports _destroyed, activates up to three assigned objects and deactivates up
 * to two others. It destroys itself when no direct child is active.
 */
using UnityEngine;

public class EN_Mid0001: MonoBehaviour
{
    [HeaderAttribute("どのEnemyHPの_destroyがtrueになったら？")]
    public EnemyHP enemyHP;
    [HeaderAttribute("アクティブにするキャラ")]
    public GameObject targetGameObject;
    public GameObject targetGameObject1;
    public GameObject targetGameObject2;
    // 非アクティブにするキャラを指定
    [HeaderAttribute("非アクティブにするキャラ")]
    public GameObject inactiveGameObject0;
    public GameObject inactiveGameObject1;

    void Start()
    {
        // Without an Inspector-assigned EnemyHP, the one on this object is watched.
        if (enemyHP == null)
        {
            enemyHP = GetComponent<EnemyHP>();
        }
    }

    void Update()
    {
        // Not latched: the swap repeats every frame, so hiding a target elsewhere is undone on the
        // next frame.
        if (enemyHP != null && enemyHP._destroyed)
        {
            if (targetGameObject != null)
            {
                targetGameObject.SetActive(true);
            }
            if (targetGameObject1 != null)
            {
                targetGameObject1.SetActive(true);
            }
            if (targetGameObject2 != null)
            {
                targetGameObject2.SetActive(true);
            }
            if (inactiveGameObject0 != null)
            {
                inactiveGameObject0.SetActive(false);
            }
            if (inactiveGameObject1 != null)
            {
                inactiveGameObject1.SetActive(false);
            }
        }
        // Same child check as in EN_DestroyInactive.
        int activeChildCount = 0;
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                activeChildCount++;
            }
        }

        if (activeChildCount == 0)
        {
            Destroy(gameObject);
        }
    }

    public void _ObjetctInactive()
    {
        gameObject.SetActive(false);
    }

    public void _ObjectDestroy()
    {
        // Clearing the targets stops Update from reactivating them before Unity removes the object
        // at the end of the frame.
        targetGameObject = null;
        targetGameObject1 = null;
        targetGameObject2 = null;
        Destroy(gameObject);
    }
}
