/*
 * Drives an explosion effect. Each frame it spawns one extra object if _spownObjectsBool is set,
 * and sinks with a speed that grows by acceleration times GameManager's _ExpScrollMultiple. It
 * also waits for its Animator state to finish. Then a parent with EnemyHP is deactivated along
 * with this effect if it is a formation member, and destroyed if not. Without a parent, the effect
 * deactivates itself when _effectOnly is set and is destroyed otherwise. Under a parent without
 * EnemyHP, it is destroyed only when _effectOnly is set.
 */
using UnityEngine;

public class EF_ExpToParentDeactivate : MonoBehaviour
{
    [Header("演出だけに使いたい場合はチェックOn")]
    [SerializeField] private bool _effectOnly;
    [Header("何か出現させたい時はtrue")]
    [SerializeField] private bool _spownObjectsBool;
    public GameObject _spownObjects;

    [SerializeField] private float speed = 0f; //スピードの初期値
    [Header("爆発のY軸移動")]
    public float acceleration = 1f; // 加速度の値。必要に応じて外部から設定できるようにしています。
    private Transform parentObject;
    private Animator anim;
    /// <summary>
    /// Nothing in this class sets this flag; EnemyHP reads it to deactivate its other children.
    /// </summary>
    public bool _childEraseOK;
    void OnEnable()
    {
        // バックアップとして再度取得
        parentObject = transform.parent;
    }
    // Start is called before the first frame update
    void Start()
    {
        // 親オブジェクトの取得
        parentObject = transform.parent;
        // Animatorの取得
        anim = GetComponent<Animator>();


    }

    // Update is called once per frame
    void Update()
    {
        if (_spownObjectsBool)
        {
            _spownObjectsBool = false;
            SpawnObjects();
        }
        WaitForAnimation();
        _MoveAction();
    }
    private void _MoveAction()
    {
        // 指定した加速度を徐々に足すという形で速度を上昇させる
        // つまり、speedはだんだん大きくなる
        speed += acceleration * GameManager.instance._ExpScrollMultiple * Time.deltaTime;
        // y軸方向に速度の値で座標を移動させている
        // 速度が徐々に上がるので、移動距離と感覚がだんだん短くうなる
        transform.position += new Vector3(0, -speed * Time.deltaTime, 0); // 下方向 
    }

    public void WaitForAnimation()
    {
        if (anim != null)
        {
            // 現在の再生が終了しているか確認
            if ( anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f && !anim.IsInTransition(0))
            {
                if(parentObject != null)
                {
                    // 親がEnemyだった場合、1Up超えたらSetActive(false)
                    EnemyHP parentScripts = parentObject.gameObject.GetComponent<EnemyHP>();
                    if(parentScripts != null)
                    {
                        //編隊用はSetActiveをFalse
                        if(parentScripts._formation)
                        {
                            parentObject.gameObject.SetActive(false);
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            // Destroying the parent also destroys this effect, since it is a
                            // child.
                            Destroy(parentObject.gameObject);
                        }
                    }
                    else
                    {
                        if(_effectOnly)
                        {
                            Destroy(gameObject);
                        }
                    }
                }
                else
                {
                    if(_effectOnly)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
    // 他のSpownObjects
    private void SpawnObjects()
    {
        Instantiate(
            _spownObjects, 
            new Vector3(
                transform.position.x,
                transform.position.y,
                0
                ), 
            Quaternion.identity
        );
        _spownObjectsBool = false;
    }
}
