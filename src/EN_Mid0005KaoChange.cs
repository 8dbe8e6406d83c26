/*
 * Picks this child's sprite from renderingImages using the _kaoChangeNo that the parent
 * EN_Mid0005Surazal rolls in Awake. It falls back to the first image when that index is out of
 * range.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class EN_Mid0005KaoChange : MonoBehaviour
{
    private EN_Mid0005Surazal parentSurazalScript;
    private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite[] renderingImages;
    void Awake()
    {
        // Requires a parent; the index is read in Start, after the parent's Awake has rolled it.
        parentSurazalScript = transform.parent.GetComponent<EN_Mid0005Surazal>();
        if (parentSurazalScript == null)
        {
            Debug.LogWarning("EN_Mid0005Surazalコンポーネントが親オブジェクトに見つかりません！");
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if (parentSurazalScript != null)
        {
            // For example, with 2 images a roll of 2 shows image 0.
            if (renderingImages.Length > parentSurazalScript._kaoChangeNo && parentSurazalScript._kaoChangeNo >= 0)
            {
                spriteRenderer.sprite = renderingImages[parentSurazalScript._kaoChangeNo];
            }
            else
            {
                spriteRenderer.sprite = renderingImages[0];
            }
        }
    }
}
