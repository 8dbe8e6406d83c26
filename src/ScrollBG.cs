/*
 * Loops a background by moving it down scrollSpeed units per second and snapping it back to
 * startPos once its y reaches endPos.y.
 */
using UnityEngine;

public class ScrollBG : MonoBehaviour
{
    [Header("秒に掛ける倍率")]
    public float scrollSpeed = 1.0f; // ロールの速度を調整する変数

    [Header("マップのループ位置")]
    public Vector3 startPos;
    public Vector3 endPos;

    void Start()
    {
        transform.position = startPos;
    }

    void Update()
    {
        MapMove();
        ResetPosition();
    }


    // Map移動のメソッド　倍率によって速度が左右されます
    private void MapMove()
    {
        transform.position += new Vector3(0f, -scrollSpeed, 0f) * Time.deltaTime;
    }

    //指定位置に戻る
    private void ResetPosition()
    {
        // Only y is compared, but the whole startPos, including x and z, is restored.
        if (transform.position.y <= endPos.y)
        {
            transform.position = startPos;
        }
    }
}
