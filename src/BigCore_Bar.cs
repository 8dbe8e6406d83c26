/*
 * Swaps a damage-bar sprite as the HP of the EnemyHP on this object falls. Whenever the shown bar
 * index changes, it spawns an effect object and adds 100 score. It also raises the _uICutin flag
 * on start.
 */
using UnityEngine;

public class BigCore_Bar : MonoBehaviour
{
    private Big000_BigCore bigCoreScript;
    private EnemyHP enemyHPScript;
    public Sprite[] barSprites; // ランク2からランク4のスプライトを含む配列
    public GameObject objectToSpawn; // HPが減ったときにスポーンするオブジェクト
    private SpriteRenderer spriteRenderer;
    private int previousHP;
    private int previousBarNumber = -1; // 前回のスプライト位置


    void Start()
    {
        GameManager.instance._uICutin = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        bigCoreScript = GetComponent<Big000_BigCore>();

        if (bigCoreScript == null)
        {
            // 親オブジェクトからスクリプトを取得
            bigCoreScript = GetComponentInParent<Big000_BigCore>();
        }

        enemyHPScript = GetComponent<EnemyHP>();
        if (enemyHPScript != null)
        {
            previousHP = enemyHPScript._enemyHP;
        }
    }

    void Update()
    {
        // Update reads enemyHPScript without a null check, so an EnemyHP must sit on this object.
        if (enemyHPScript._enemyHP != previousHP)
        {
            UpdateSpriteBasedOnHP();
            previousHP = enemyHPScript._enemyHP;
        }
    }

    private void UpdateSpriteBasedOnHP()
    {
        if (spriteRenderer != null && barSprites != null)
        {
            // Lower HP gives a higher index. With 4 sprites, HP 3 gives 0, HP 1 gives 2 and HP 0
            // gives 3; HP 10 clamps to 0.
            int barNumber = Mathf.Clamp(barSprites.Length - 1 - enemyHPScript._enemyHP, 0, barSprites.Length - 1);
            // Several hits inside the same bar change HP but give no extra effect or score.
            if (barNumber != previousBarNumber)
            {
                spriteRenderer.sprite = barSprites[barNumber];
                previousBarNumber = barNumber; // 新しいスプライト位置を記録
                Instantiate(objectToSpawn, transform.position, transform.rotation); // オブジェクトをスポーン
                GameManager.instance._score += 100;
            }
            
        }
    }
}
