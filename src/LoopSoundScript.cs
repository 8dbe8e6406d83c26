/*
 * Keeps an AudioSource cycling over the section between loopStartTime and loopEndTime, in seconds,
 * by moving its playback position back whenever it passes the end.
 */
using UnityEngine;

public class LoopSoundScript : MonoBehaviour
{
    //音声ループに必要な変数の記録
    public AudioSource audioSource;
    //ループ開始時間
    public float loopStartTime;
    //ループ終了時間
    public float loopEndTime;
    //それぞれの音声のループ判定
    bool isLooping;

    float loopDuration;
    float loopCounter;

    // Start is called before the first frame update
    void Start()
    {
        loopDuration = loopEndTime - loopStartTime;
        loopCounter = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        //ループ終了時間に達したら、ループ開始時間に戻す
        if (audioSource.time >= loopEndTime && isLooping)
        {
            // Carries the overshoot into the jump: with start 20, end 60 and time 60.05, playback
            // resumes at 20.05. isLooping stays false until playback has entered the section once,
            // so audio before the section plays untouched.
            audioSource.time = loopStartTime + (audioSource.time - loopEndTime);
            loopCounter = 0f;
        }

        //ループ開始時間以降の場合
        if (audioSource.time >= loopStartTime && audioSource.time < loopEndTime)
        {
            //ループ継続中であることを示すフラグをオンにする
            if (!isLooping)
            {
                isLooping = true;
            }

            //ループ継続中はループカウンター等を更新する
            loopCounter += Time.deltaTime;
            // A second trigger: after loopDuration seconds of frame time inside the section, the
            // position is forced back to the start, whatever the audio clock reads.
            if (loopCounter >= loopDuration)
            {
                //ループカウンターをリセットし、ループ開始時間に戻す
                loopCounter = 0f;
                audioSource.time = loopStartTime;
            }
        }


    }
}
