/*
 * A singleton status line. DisplayText shows the given text, and a coroutine blinks it by flipping
 * the colour's alpha between 0 and 1, then clears and hides the text. The object hides itself in
 * Start, and DisplayText reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UI_SystemStatusTMP : MonoBehaviour
{
    // シングルトン: 他のスクリプトからアクセス用
    public static UI_SystemStatusTMP Instance { get; private set; }
    private float blinkInterval = 0.02f; // 0.02秒(20ms)に変更
    private int blinkCount = 48;
    // シングルトン生成
    private TMP_Text _systemStatus;
    private Coroutine _blinkCoroutine;
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        _systemStatus = GetComponent<TMP_Text>();
    }
    void Start()
    {
        gameObject.SetActive(false);
    }

    // _sysText: 表示させたいテキストを格納
    public void DisplayText(string _sysText)
    {
        gameObject.SetActive(true);
        // Stopping the old blink first lets a new message restart the full sequence.
        if(_blinkCoroutine != null)
        {
            StopCoroutine(_blinkCoroutine);
        }
        _systemStatus.text = _sysText;
        _blinkCoroutine = StartCoroutine(BlinkText(_systemStatus));
    }
    // コルーチン: 点滅処理
     private IEnumerator BlinkText(TMP_Text text)
    {
        text.enabled = true;  // 表示を有効化
        Color color = text.color;
        float alpha = 1;

        for (int i = 0; i < blinkCount; i++)
        {
            // Alpha starts at 1, so the steps run 0, 1, 0 and so on, ending at 1 after 48 steps,
            // about 0.96 s at 0.02 s each.
            alpha = Mathf.Abs(alpha - 1);
            color.a = alpha;
            text.color = color;
            yield return new WaitForSeconds(blinkInterval);
        }

        _systemStatus.text = null;
        text.enabled = false; 
    }
}
