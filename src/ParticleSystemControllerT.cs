/*
 * When its ParticleSystem stops playing, destroys both its parent object and itself in the same
 * frame; while it plays, nothing changes. The parent is read once, in Start.
 */
using UnityEngine;

public class ParticleSystemControllerT : MonoBehaviour
{
    private ParticleSystem _treasureStar;
    private Transform parentObject;
    // Start is called before the first frame update
    void Start()
    {
        // 親オブジェクトの取得
        parentObject = transform.parent;
        // Particle Systemの取得
        _treasureStar = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_treasureStar.isPlaying)
        {
            gameObject.SetActive(true);
        }
        else
        {
            Destroy(parentObject.gameObject); // 敵機の子オブジェクト"ExpUp"を削除
            Destroy(gameObject); // 宝石がたくさん出ている時間を即終了
        }
    }
}
