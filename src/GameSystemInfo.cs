/*
 * Plays a shield status message once for each showing. When the shield is broken it shows _textA
 * with the "GameSystemInfo" clip, otherwise _textB with "ShieldRecovery". _SetActiveFalse hides
 * the object and clears the flag so the next enable can play again.
 */
using UnityEngine;
using TMPro;

public class GameSystemInfo : MonoBehaviour
{
    Animator anim;

    [SerializeField]private TMP_Text text;

    [SerializeField]private string _textA;
    [SerializeField]private string _textB;
    
    private bool hyoujiChu;
    bool _nowShield;
    void Start()
    {
        anim = GetComponent<Animator>();
        // Replaces the serialized text reference with this object's own TMP_Text.
        text = GetComponent<TMP_Text>();
    }

    void OnEnable()
    {
        
    }
    void Update()
    {
        // The flag is set by the first branch that runs, so only one message plays until
        // _SetActiveFalse clears it.
        if(!hyoujiChu)
        {
            if(GameManager.instance._shieldBroken)
            {
                text.text = _textA;
                anim.Play("GameSystemInfo", 0, 0f);
                hyoujiChu = true;
            } 

            if(!GameManager.instance._shieldBroken)
            {
                text.text = _textB;
                anim.Play("ShieldRecovery", 0, 0f);
                hyoujiChu = true;
            } 
        }
    }

    public void _SetActiveFalse()
    {
        gameObject.SetActive(false);
        hyoujiChu = false;
    }
}
