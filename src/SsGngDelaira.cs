/*
 * Swaps a damageable enemy's sprite as its EnemyHP value drops, polling HP each frame and reacting
 * only when it changes. At 15 HP or less the Animator is switched off before sprites are set by
 * hand. At zero HP it may award a one-time bonus tied to GameManager's _delairaCounter, raises
 * that counter once and hides the parent's sprite.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

public class SsGngDelaira : MonoBehaviour
{
    public Sprite[] sprites;
    private SpriteRenderer spriteRenderer;
    private Animator animator;
    private EnemyHP enemyHP;
    private int lastHP;
    private bool isActive = true;
    private bool canRaiseCounter = true;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        enemyHP = GetComponent<EnemyHP>();
        // Seeding lastHP with the start value applies the matching sprite at once and keeps Update
        // from firing on the first frame.
        lastHP = enemyHP._enemyHP;
        ChangeSpriteBasedOnHP(lastHP);
    }

    void Update()
    {
        if (enemyHP._enemyHP != lastHP)
        {
            lastHP = enemyHP._enemyHP;
            ChangeSpriteBasedOnHP(lastHP);
        }
    }

    private void ChangeSpriteBasedOnHP(int newHP)
    {
        if (newHP <= 15 && animator != null)
        {
            animator.enabled = false;
        }

        // Only exact HP values match; if HP goes 14, 13, 11, the sprite set at 14 stays until HP
        // lands on 8.
        switch (newHP)
        {
            case 15:
                spriteRenderer.sprite = sprites[0];
                break;
            case 14:
                spriteRenderer.sprite = sprites[1];
                break;
            case 12:
                spriteRenderer.sprite = sprites[2];
                break;
            case 8:
                spriteRenderer.sprite = sprites[3];
                break;
            case 4:
                spriteRenderer.sprite = sprites[4];
                break;
            case 1:
                spriteRenderer.sprite = sprites[5];
                break;
            case 0:
                // The bonus needs the counter above zero and isActive still set; isActive is
                // cleared here, so a later return to 0 cannot pay it twice.
                if (isActive && GameManager.instance._delairaCounter > 0)
                {
                    isActive = false;

                    if (MusicManager.instance._hudsonSE)
                    {
                        MusicManager.instance._PlayerSystemSE(6, true);
                    }
                    else
                    {
                        MusicManager.instance._PlayerSystemSE(5, true);
                    }
                    BonusText.Instance.DisplayText("DESTROYED AT A TIME", 80000.ToString() + "<size=24> pts</size>");
                    // The 80000 in the text and the 80000 added here are separate literals and
                    // must be kept equal by hand.
                    GameManager.instance._score += 80000;
                    Debug.Log("80000pts");
                }
                // This is independent of the bonus check: the counter rises by 0.5 on the first
                // zero-HP update even when no bonus is paid.
                if(canRaiseCounter)
                {
                    canRaiseCounter = false;
                    GameManager.instance._delairaCounter += 0.5f;
                }

                // Only the parent's SpriteRenderer is hidden; this object's own renderer keeps its
                // last sprite.
                Transform parentTransform = this.transform.parent;
                if (parentTransform != null)
                {
                    SpriteRenderer parentSpriteRenderer = parentTransform.GetComponent<SpriteRenderer>();
                    if (parentSpriteRenderer != null)
                    {
                        parentSpriteRenderer.enabled = false;
                    }
                }
                break;
        }
    }

}
