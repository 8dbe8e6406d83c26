/*
 * Scrolls the material's main texture offset by scrollSpeed UV units per second; the default moves
 * it 0.5 along y each second.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    public Vector2 scrollSpeed = new Vector2(0f, 0.5f);
    private Vector2 offset = Vector2.zero;
    private Renderer _renderer;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        offset += scrollSpeed * Time.deltaTime;
        _renderer.material.mainTextureOffset = offset;
    }
}
