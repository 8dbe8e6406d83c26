/*
 * Shows a bonus banner with a name and a points value, cycles the outline colour of both texts
 * through the hues, and pulses the banner's scale while it is visible. It works as a single
 * instance: duplicates are destroyed, and Start caches the font materials and then hides the
 * banner. Each later enable restarts the animation and the pulse. _OffBonusTexts hides the banner
 * and clears GameManager's bonus flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BonusText : MonoBehaviour
{
    public static BonusText Instance { get; private set; }
    
    private Animator _anim;
    public TMP_Text _bonusName;
    public TMP_Text _bonusPoints;

    private Material _bonusNameMaterial;
    private Material _bonusPointsMaterial;

    public float speed = 8.0f;
    public float scaleSpeed = 1f;
    public float scaleAmount = 0.2f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second instance destroys its own object, so Instance always points to the first
            // one.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        _bonusNameMaterial = _bonusName.fontMaterial;
        _bonusPointsMaterial = _bonusPoints.fontMaterial;
        _anim = GetComponent<Animator>();
        // Start runs only on the first activation, so the banner caches its materials and animator
        // and then hides itself.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Shows _bonusTargetPoints with a smaller " pts" suffix. DisplayText overwrites it right
        // after enabling.
        _bonusPoints.text = GameManager.instance._bonusTargetPoints.ToString() + "<size=24> pts</size>";

        // On the very first enable, Start has not yet cached _anim, so neither animation nor pulse
        // starts then.
        if (_anim != null)
        {
            _anim.Play("BonusText",0 , 0f);
            StartCoroutine(ScaleObject());

        }
    }

    void Update()
    {
        // 色を計算
        Color rainbowColor = Color.HSVToRGB(Mathf.PingPong(Time.time * speed, 1), 1, 1);

        // アウトラインの色を変更
        _bonusNameMaterial.SetColor("_OutlineColor", rainbowColor);
        _bonusPointsMaterial.SetColor("_OutlineColor", rainbowColor);
    }

    public void _OffBonusTexts()
    {
        gameObject.SetActive(false);
        GameManager.instance._OnBonusText = false;
    }

    public void DisplayText(string bonusName, string bonusPoints)
    {
        // Enabling runs OnEnable first, so the texts set below replace what it wrote.
        gameObject.SetActive(true);
        if (_anim.gameObject.activeSelf)
        {
            _anim.Play("BonusText", 0, 0f);
        }
        _bonusName.text = bonusName;
        _bonusPoints.text = bonusPoints;
    }

    /// <summary>
    /// The scale grows until x reaches 1, then shrinks to 0.9, and repeats. It moves at scaleAmount
    /// × scaleSpeed per second, so with 0.2 and 1 each half-cycle takes about half a second.
    /// Disabling the object stops the coroutine, and OnEnable starts a new one.
    /// </summary>
    IEnumerator ScaleObject()
    {
        while (true)
        {
            // 1以上に拡大
            while(transform.localScale.x < 1.0f)
            {
                transform.localScale += new Vector3(scaleAmount, scaleAmount, scaleAmount) * Time.deltaTime * scaleSpeed;
                yield return null;
            }

            // 0.9倍以下に縮小
            while(transform.localScale.x > 0.9f)
            {
                transform.localScale -= new Vector3(scaleAmount, scaleAmount, scaleAmount) * Time.deltaTime * scaleSpeed;
                yield return null;
            }
        }
    }
}
