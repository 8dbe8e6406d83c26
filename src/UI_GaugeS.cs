/*
 * Copies GameManager's shield gauge into the fill amount of the Image on the assigned object, only
 * on frames where the value differs from the last one copied.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GaugeS : MonoBehaviour
{
    [SerializeField]
    private GameObject image;
    private float previousShieldGaugeValue = -1;



    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
       // GameManager._shieldGaugeのimage.fillへの反映処理
        if(GameManager.instance._shieldGauge != previousShieldGaugeValue)
        {
            image.GetComponent<Image>().fillAmount = GameManager.instance._shieldGauge;
            previousShieldGaugeValue = GameManager.instance._shieldGauge;

        }

    }
}
