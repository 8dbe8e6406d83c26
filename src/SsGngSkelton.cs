/*
 * Steps an enemy's sprite through four damage images as its EnemyHP value falls, checking for a
 * change each frame. Once HP reaches 2 the last image is set and tracking stops for good.
 */
using UnityEngine;

public class SsGngSkelton : MonoBehaviour
{
    public Sprite[] sprites;
    private SpriteRenderer spriteRenderer;
    private EnemyHP enemyHP;
    private int lastHP;
    private bool isActive = true;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        enemyHP = GetComponent<EnemyHP>();
        // Setting lastHP first applies the sprite for the start HP, and Update then waits for real
        // damage.
        lastHP = enemyHP._enemyHP;
        ChangeSpriteBasedOnHP(lastHP);
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        if (enemyHP._enemyHP != lastHP)
        {
            lastHP = enemyHP._enemyHP;
            ChangeSpriteBasedOnHP(lastHP);
        }
    }

    private void ChangeSpriteBasedOnHP(int newHP)
    {
        // Only exact matches switch the sprite, so odd HP values keep the image from the last even
        // value hit.
        switch (newHP)
        {
            case 8:
                spriteRenderer.sprite = sprites[0];
                break;
            case 6:
                spriteRenderer.sprite = sprites[1];
                break;
            case 4:
                spriteRenderer.sprite = sprites[2];
                break;
            case 2:
                spriteRenderer.sprite = sprites[3];
                isActive = false;
                break;
        }
    }
}
