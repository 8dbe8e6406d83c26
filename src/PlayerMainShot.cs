/*
 * Moves a player shot straight up at _speed units per second and plays its shot sound once per
 * activation. It deactivates itself once every child object is inactive. OnEnable reactivates the
 * children and applies the experience upgrades.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class PlayerMainShot : MonoBehaviour
{
    bool isCalledOnce;//一回しか返却されないタスク

    [Header("弾のスピード")]
    [SerializeField] float _speed;
    [Header("ExtraShot発動経験値")]
    [SerializeField] int _onExtraShot = 600;
    [SerializeField] int _onExtraSpeedShot = 1200;

    [Header("ExtraShot")]
    [SerializeField] GameObject _extraShot1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(0f, _speed, 0f) * Time.deltaTime;

        if (isCalledOnce == false)
        {
            isCalledOnce = true;
            SEManager.Instance.Play("SE/SFX0a-PLShot01");
        }

        //すべて子オブジェクトが戻ったら弾を戻す
        if (IsAllInactive())
        {
            gameObject.SetActive(false);//子オブジェクトも消える
        }
    }

    //すべて非アクティブかどうかを判定
    private bool IsAllInactive()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                return false; // １つでもアクティブなオブジェクトがあればfalse
            }
        }
        return true; // 全てが非アクティブの場合
    }

    private void OnEnable()
    {
        foreach (Transform child in transform)
        {            
            // Resetting here lets the sound play again on the first Update after each reuse from
            // the pool.
            isCalledOnce = false;
            child.gameObject.SetActive(true);
            //もし経験値が規定値に満たないなら
            if (GameManager.instance._experiencePoints <= _onExtraShot)
            {
                // At 600 experience or less, the extra shot is turned off after being reactivated;
                // at 601 it stays on.
                _extraShot1.SetActive(false);
            }
            //経験値が規定値以上なら速度を上げる
            if (GameManager.instance._experiencePoints >= _onExtraSpeedShot)
            {
                // At 1200 or more the speed rises to 70; nothing here lowers _speed again, so this
                // object keeps 70 on later activations.
                _speed = 70f;
            }
        }
    }
}
