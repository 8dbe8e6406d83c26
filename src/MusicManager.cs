/*
 * Owns two extra AudioSources, one for voice clips and one for system effects, and plays clips
 * from serialized lists by index through them. One instance survives scene loads, and any later
 * copy destroys itself. Each play call first stops SEManager effects. Each fixed step lowers
 * SEManager's base volume while either source is sounding, so voices and system sounds are heard
 * over gameplay effects.
 */
using System.Collections.Generic;
using UnityEngine;
using KanKikuchi.AudioManager;
using UnityEngine.SceneManagement;
using static KanKikuchi.AudioManager.BGMManager;

public class MusicManager : MonoBehaviour
{
    //音量調節に使っているコードはKanKikuchi/AudioManagerです。アセットストアで拾ったものを使っています。
    //音生成用のコードをここに実装しています。
    //BGM再生は他のコードでやってるので音生成(voice,SE.muteを操作するときはここを介して実行しています。

    //SEManager.Instance.ChangeBaseVolume(0.1f);　で音量調節できます。(上げる場合と下げる場合を同時にやらないように注意してください)
    //MusicManagerクラスを持つGameObjectはAwakeで生成される２つのAudioSourceとSEManager.Instance.ChangeBaseVolume(0.1f);をちゃんと使おう。

    [SerializeField] public AudioSource voiceAudioSource;//球破壊時のタイトルコール音声が被らないようにするためAudioSourceの追加
    [SerializeField] public AudioSource systemSEAudioSource;

    /// <summary>
    /// Set by the first Awake; other scripts, such as the title music list, read settings through
    /// it.
    /// </summary>
    public static MusicManager instance;

    //再生状況把握用の変数
    private int currentPlayingVoiceIndex = -1;
    /// <summary>
    /// Index last started on each source, -1 before any play; used only to decide whether a repeat
    /// call restarts the same clip.
    /// </summary>
    private int currentPlayingSystemSEIndex = -1;

    //音追加
    [Header("以下はゲーム中に絶対再生するSE")]
    [SerializeField] public List<AudioClip> _playerVoiceList;
    [SerializeField] public List<AudioClip> _systemSEList;
    /// <summary>
    /// Cleared when the title scene arrives through OnSceneLoaded.
    /// </summary>
    [SerializeField] public bool _hudsonSE;

    [Header("MusicBoxのBGMインデックス")]
    [SerializeField] public int _bgmSelectNumber = 0;

    /// <summary>
    /// The two sources are added before the singleton check, so a duplicate object adds them too
    /// and is then destroyed along with them.
    /// </summary>
    private void Awake()
    {
        voiceAudioSource = gameObject.AddComponent<AudioSource>();
        systemSEAudioSource = gameObject.AddComponent<AudioSource>();
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
    }
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded; // イベントのハンドラを解除
    }

    private void FixedUpdate()
    {
        // 0.6 while a voice or system sound plays and 0.8 otherwise, so effects are lowered only
        // while either source is busy.
        if (voiceAudioSource.isPlaying || systemSEAudioSource.isPlaying)
        {
            SEManager.Instance.ChangeBaseVolume(0.6f);
        }
        else
        {
            SEManager.Instance.ChangeBaseVolume(0.8f);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        switch (scene.name)
        {
            case "Scene_TestRoom":
                break;

            case "Scene_Title":
                _hudsonSE = false;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Voice再生メソッド
    /// </summary>
    public void _PlayerVoice(int index, bool stopIfSameIndex = true)
    {
        // An out-of-range index, including any index into an empty list, logs an error and plays
        // nothing.
        if (index >= 0 && index < _playerVoiceList.Count)
        {
            SEManager.Instance.Stop();
            AudioClip clipToPlay = _playerVoiceList[index];

            // Stopping the source while the same index still sounds makes a repeat start fresh
            // instead of layering a second copy; a different index plays alongside whatever is
            // still running.
            if (stopIfSameIndex)
            {
                if (voiceAudioSource.isPlaying && currentPlayingVoiceIndex == index)
                {
                    voiceAudioSource.Stop();
                }
            }

            voiceAudioSource.PlayOneShot(clipToPlay);
            currentPlayingVoiceIndex = index;
        }
        else
        {
            Debug.LogError("無効な音声インデックス: " + index);
        }
    }

    /// <summary>
    /// System_SE再生メソッド
    /// </summary>
    public void _PlayerSystemSE(int index, bool stopIfSameIndex = true)
    {
        // Same flow as _PlayerVoice, on the system source and list.
        if (index >= 0 && index < _systemSEList.Count)
        {
            SEManager.Instance.Stop();
            AudioClip clipToPlay = _systemSEList[index];

            if (stopIfSameIndex)
            {
                if (systemSEAudioSource.isPlaying && currentPlayingSystemSEIndex == index)
                {
                    systemSEAudioSource.Stop();
                }
            }

            systemSEAudioSource.PlayOneShot(clipToPlay);
            currentPlayingSystemSEIndex = index;
        }
        else
        {
            Debug.LogError("無効な音声インデックス: " + index);
        }
    }
}
