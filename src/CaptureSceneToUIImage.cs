/*
 * Renders the main camera into a screen-sized texture and shows the result as a sprite on
 * targetImage; _GameQuitScreen quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CaptureSceneToUIImage : MonoBehaviour
{
    public Image targetImage; // 画像を表示するUIイメージ
    private Animator _anim;
    private Sprite _lastShot; // 前回のキャプチャ

    void Awake()
    {
        _anim = GetComponent<Animator>();
        // Unscaled time keeps this animator running even when Time.timeScale is 0.
        _anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    public void CaptureScene()
    {
        StartCoroutine(CaptureSceneCoroutine());
    }

    private IEnumerator CaptureSceneCoroutine()
    {
        // Waiting for the end of the frame lets the capture run after the frame has been rendered.
        yield return new WaitForEndOfFrame();

        // 現在のシーンのスクリーンショットを取得
        int width = Screen.width;
        int height = Screen.height;

        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        Camera.main.targetTexture = renderTexture;
        Camera.main.Render();

        // Clearing the target sends the camera's output back to the screen for later frames.
        Camera.main.targetTexture = null;

        Texture2D screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render texture, so it must point at the capture before
        // reading and be reset afterwards.
        RenderTexture.active = renderTexture;
        screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshotTexture.Apply();

        RenderTexture.active = null;

        Sprite screenShot = Sprite.Create(screenshotTexture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

        // UIイメージに適用
        targetImage.sprite = screenShot;
        if (_lastShot != null)
        {
            Destroy(_lastShot.texture);
            Destroy(_lastShot);
        }
        _lastShot = screenShot;

        // クリーンアップ
        Destroy(renderTexture);
    }

    public void _GameQuitScreen()
    {
        Application.Quit();
    }


}
