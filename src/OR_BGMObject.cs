/*
 * Pairs a BGM clip with the point that playback returns to once it reaches the end.
 */
using UnityEngine;

public class OR_BGMObject : MonoBehaviour
{
    public AudioClip audioClip;

    [Header("最後まで再生したらどこに戻るか？")]
    public float loopPoint;
}
