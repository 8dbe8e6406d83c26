/*
 * Plays the clip on this object's AudioSource once at _bgmVolumeRate. When that clip stops playing
 * it activates a separate loop object and gives it the same volume rate, so the track continues
 * into its looping part. Start also passes the _hudsonSE choice to MusicManager and shows the
 * track and artist text through UI_DiskJocky.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

public class MusicBoxBGMAssistant : MonoBehaviour
{
    private AudioSource audioSource;

    [Header("曲名とアーティスト名")]
    public string _musicNumber;
    public string _artistName;

    [Header("ループBGMのオブジェクト")]
    [SerializeField]
    private GameObject _loopMusicObject;
    private BGMAssistant bgmAssistant;
    [Header("ハドソン効果音にするか？")]
    [SerializeField]
    private bool _hudsonSE = false;

    [Header("曲の音量")]
    public float _bgmVolumeRate = 1.0f;

    void Start()
    {
        //ループBGMのオブジェクトを取得して非表示にしておく
        bgmAssistant = _loopMusicObject.GetComponent<BGMAssistant>();
        // The loop object stays inactive until PlayRoopMusicCoroutine enables it.
        _loopMusicObject?.SetActive(false);

        //音量調整
        audioSource = GetComponent<AudioSource>();
        if (audioSource.clip != null)
        {
            audioSource.volume = _bgmVolumeRate;
            audioSource.Play();
        }

        //ハドソン効果音にするかをMusicManagerに渡す
        MusicManager.instance._hudsonSE = _hudsonSE;

        //このスクリプトを起動させた状態ゲームオブジェクトにアタッチされてるオーディオの再生を始め、BGMオブジェクト末尾にループする音を入れる
        StartCoroutine(PlayRoopMusicCoroutine());

        //DiskJockeyの呼び出し(曲名とアーティスト名を表示)
        UI_DiskJocky.Instance._DiskJockyTextEnable(_musicNumber, _artistName);
    }

    System.Collections.IEnumerator PlayRoopMusicCoroutine()
    {
        // Polls once per frame. With no clip the source never plays, so the loop object is enabled
        // on the first check.
        while (true)
        {
            //再生が終了したら
            if (!audioSource.isPlaying)
            {
                //ループオブジェクトを有効化
                _loopMusicObject.SetActive(true);

                //もしbgmAssistantを読み込んでいたら、ボリューム調整を行う
                if (bgmAssistant != null)
                {
                    bgmAssistant.VolumeRate = _bgmVolumeRate;
                }
                yield break;
            }
            //再生中は１フレーム待つ
            yield return null;
        }
    }

}
