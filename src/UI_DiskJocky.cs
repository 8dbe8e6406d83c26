/*
 * A singleton banner that shows two text lines and replays its UI_DiskJocky animation from the
 * first frame each time it appears. It hides itself in Start, and _DiskJockyTextEnable reactivates
 * it and fills both texts.
 */
using TMPro;
using UnityEngine;

public class UI_DiskJocky : MonoBehaviour
{
    public static UI_DiskJocky Instance { get; private set; }
    private Animator _anim;
    [Header("表示させるTMPオブジェクトをアタッチ")]
    public TMP_Text _musicNumber;
    public TMP_Text _artists;
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second copy destroys itself, so Instance stays on the first.
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        _anim = GetComponent<Animator>();
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if(_anim != null)
        {
            _anim.Play("UI_DiskJocky", 0, 0f);
        }
    }
    public void _DiskJockyTextEnable(string musicNumber, string artistName)
    {
        gameObject.SetActive(true);
        if(_anim.gameObject.activeSelf)
        {
            _anim.Play("UI_DiskJocky", 0, 0f);
        }
        _musicNumber.text = musicNumber;
        _artists.text = artistName;
    }
}
