/*
 * Steps through a sprite sheet by moving the texture offset on the renderer's shared material, one
 * cell every frameDuration seconds, looping over all cells.
 */
using UnityEngine;

public class SpriteAnimationController : MonoBehaviour
{
    public float frameDuration = 0.1f; // The duration of each frame in the sprite sheet
    public Vector2Int spriteSheetSize; // x for number of columns, y for number of rows

    private Renderer spriteRenderer;
    private Material sharedMaterial;
    private int currentFrame = 0;
    private float timer = 0f;

    void Start()
    {
        spriteRenderer = GetComponent<Renderer>();
        sharedMaterial = spriteRenderer.sharedMaterial;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= frameDuration)
        {
            timer = 0f;
            // Both sheet sizes must be non-zero or the modulo throws; time past frameDuration is
            // dropped when the timer resets.
            currentFrame = (currentFrame + 1) % (spriteSheetSize.x * spriteSheetSize.y);
            UpdateSpriteFrame();
        }
    }

    void UpdateSpriteFrame()
    {
        // Column comes from the remainder, row from the quotient: on a 4 by 2 sheet, frame 5 is
        // column 1, row 1, offset (0.25, 0.5).
        Vector2 textureOffset = new Vector2((float)(currentFrame % spriteSheetSize.x) / spriteSheetSize.x,
                                            (float)(currentFrame / spriteSheetSize.x) / spriteSheetSize.y);

        // Update the shared material's texture offset.
        sharedMaterial.SetTextureOffset("_BaseMap", textureOffset);
    }
}
