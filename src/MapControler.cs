/*
 * Scrolls the attached map down at moveSpeed units per second, or up when _backMove is set. Once
 * the map passes endPosition.y, it destroys this controller's own GameObject. When GameManager
 * reports the game has ended, it broadcasts GameEnd once to this object and its children, where
 * components with a GameEnd method, such as MapMaterialsErase, react to it.
 */
using UnityEngine;

public class MapControler : MonoBehaviour
{
    public float moveSpeed = 1f;

    public Vector3 startPosition;
    public Vector3 endPosition;
    public bool _backMove;

    [Header("動かすマップをここにアタッチ")]
    [SerializeField] private GameObject _moveMaps;

    private bool _eventSend = true;

    void Start() {
        // Flipping the sign turns Translate(Vector3.down) into upward motion, which is why the end
        // test uses >= when _backMove is set.
        if (_backMove){moveSpeed*=-1;}
    }

    //毎フレーム終了位置から始点位置に移動させる
    void Update() {
        _MapMoveAssist();

        // スクロール終了
        if (GameManager.instance._gameEnd && _eventSend)
        {
            _eventSend = false;
            TriggerFadingOutEvent();
        }
    }

    private void OnEnable() {
        _moveMaps.transform.position = startPosition;
    }

    //終了イベント通知
    void TriggerFadingOutEvent() {
        BroadcastMessage("GameEnd", SendMessageOptions.DontRequireReceiver);
    }

    //マップを動かす (とりあえずの実装)    
    private void _MapMoveAssist() {
        _moveMaps.transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
 
        if (_backMove)
        {
            if (_moveMaps.transform.position.y >= endPosition.y)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (_moveMaps.transform.position.y <= endPosition.y)
            {
                Destroy(gameObject);
            }
        }
    }
}
