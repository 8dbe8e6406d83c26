/*
 * Mirrors GameManager's energy gauge into an Image's fill amount. While the option move lock is
 * off, it swaps to an alternate sprite and blinks by toggling the Image component on and off. When
 * the lock returns, the default sprite is restored and the Image is left enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GaugeE : MonoBehaviour
{
    public Image GaugeE;
    public Sprite alternateSprite;
    private Sprite defaultSprite;
    private bool isBlinking = false;
    private float blinkTimer = 0f;
    private float blinkInterval = 0.025f; // интервал мигания

    private float previousEnergyGaugeValue = -1;

    void Start()
    {
        // Replaces any Image assigned in the Inspector with the one on this object; the error is
        // logged only when this object has none.
        GaugeE = GetComponent<Image>();
        if(GaugeE == null)
        {
            Debug.LogError("GaugeE is null. Please assign in Inspector.");
            return;
        }
        defaultSprite = GaugeE.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        // GameManager._energyGaugeのGaugeE.fillへの反映処理
        if(GameManager.instance._energyGauge != previousEnergyGaugeValue)
        {
            GaugeE.fillAmount = GameManager.instance._energyGauge;
            previousEnergyGaugeValue = GameManager.instance._energyGauge;
        }        

        // OptionのMove判定
        if(!GameManager.instance._optionMoveLock)
        {
            if (!isBlinking)
            {
                isBlinking = true;
                GaugeE.sprite = alternateSprite;
            }
            // Imageコンポーネントのオン/オフで点滅させる
            blinkTimer += Time.deltaTime;
            // At 60 fps, about 0.0167 s per frame, the timer crosses 0.025 s every second frame,
            // so the blink rate follows the frame rate.
            if (blinkTimer >= blinkInterval)
            {
                blinkTimer = 0f;
                GaugeE.enabled = !GaugeE.enabled;
            }
        }
        else
        {
            if (isBlinking)
            {
                isBlinking = false;
                GaugeE.sprite = defaultSprite;
                GaugeE.enabled = true;
            }
        }
    }
}
