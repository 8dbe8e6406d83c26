/*
 * Cycles a material's alpha through alphaValues, stepping to the next entry every interval seconds
 * and wrapping to the first entry after the last.
 */
using UnityEngine;

public class EmissionController : MonoBehaviour
{
    public Material targetMaterial;  // 照準のマテリアルへの参照
    public float interval = 1.0f;    // alpha値を変更するインターバル（1秒）
    public float[] alphaValues;      // alpha値の配列
    private int currentIndex = 0;    // 現在のalpha値のインデックス
    private float timer = 0.0f;      // 経過時間を追跡
    void Update()
    {
        timer += Time.deltaTime;

        // 指定されたインターバルごとに実行
        if (timer >= interval)
        {
            // Resetting to zero drops the overshoot, so each step takes at least interval plus
            // part of a frame.
            timer = 0.0f;  // タイマーをリセット

            ChangeAlphaValue();
        }
    }
    void ChangeAlphaValue()
    {
        // 照準のalpha値を次の値に変更
        targetMaterial.color = new Color(targetMaterial.color.r, targetMaterial.color.g, targetMaterial.color.b, alphaValues[currentIndex]);
        currentIndex = (currentIndex + 1) % alphaValues.Length;
    }
}
