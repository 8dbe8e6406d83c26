/*
 * Runs the end-of-run results panel. Start shows the stored finish time, plays the result
 * animation and silences other sound. It picks a success or failure voice by whether the score
 * reached 10,000,000, then freezes the game with Time.timeScale = 0. Animation events later call
 * _Finish to unfreeze and _Destruction to swap to the mission-complete object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using KanKikuchi.AudioManager;

public class TimeUpResult : MonoBehaviour
{
    private Animator anim;
    public TMP_Text restTime;
    public TMP_Text displayText;
    public GameObject _missionComplet;//エクシードアップ者のアニメ発動プログラム

    // Start is called before the first frame update
    void Start()
    {
        GameManager.instance._pauseOK = false;
        //担当するAnimationを取得します
        anim = GetComponent<Animator>();
        displayText.text = GameManager.instance._hiscore10millionTime;

        anim.speed = 1f;
        // TimeUpResult アニメーションの再生
        anim.Play("TimeUpResult", -1, 0f);

        SEManager.Instance.Stop();//SE無効

        MusicManager.instance.voiceAudioSource.Stop();
        MusicManager.instance.systemSEAudioSource.Stop();
        //スコアが10000000を超えていたら
        if (GameManager.instance._score >= 1000_0000)
        {//ミッションコンプリート時のボイス
            MusicManager.instance._PlayerVoice(5, true);
        }
        else if (GameManager.instance._score < 1000_0000)//そうでないなら
        {//ミッション失敗時のボイス
            MusicManager.instance._PlayerVoice(11, true);
        }

        MusicManager.instance._PlayerSystemSE(3, true);

        Time.timeScale = 0f;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so player and option movement are locked as soon as the
        // panel is switched on.
        GameManager.instance._playerMoveLock = true;
        GameManager.instance._optionMoveLock = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time lets the animation, and so its events, keep running after Start sets
        // timeScale to 0.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    //アニメーションが終わった時発動
    public void _Finish()
    {
        Time.timeScale = 1f;
        GameManager.instance._pauseOK = true;
    }

    //クリアミッション表示
    public void _Destruction()//アニメーションから発動
    {
        _missionComplet.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
