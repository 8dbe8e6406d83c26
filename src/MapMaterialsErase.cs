/*
 * When GameEnd is called, fades every material on this renderer from alpha 1 to 0 over
 * fadeDuration seconds, then deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class MapMaterialsErase : MonoBehaviour
{

    public float fadeDuration = 3.0f;

    void OnEnable()
    {
        // An object enabled after the game has ended skips the fade and switches straight off.
        if (GameManager.instance._gameEnd)
        {
            gameObject.SetActive(false);
        }
    }


    //合図を受けたときに時間をかけて薄くしていく処理
    public void GameEnd()
    {
        StartCoroutine(HandleGameEnd());
    }

    //フェードさせる処理 処理が終わったら自前でＳＯＦＦ
    private IEnumerator HandleGameEnd()
    {
        float startTime = Time.time;
        Renderer renderer = GetComponent<Renderer>();

        while (Time.time < startTime + fadeDuration)
        {
            // t runs from 0 to 1 over the duration; with fadeDuration 3, alpha is 0.5 after 1.5
            // seconds.
            float t = (Time.time - startTime) / fadeDuration;
            foreach (Material material in renderer.materials)
            {
                Color color = material.color;
                color.a = Mathf.Lerp(1f, 0f, t);
                material.color = color;
            }
            yield return null; //全く止めず裏で少しずつ値を変えていく
        }

        gameObject.SetActive(false);
    }
}
