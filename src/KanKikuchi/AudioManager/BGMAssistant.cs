/*
 * Plays the clip through the BGM manager singleton, then fades it in by clip name when the fade
 * time is positive.
 */
using UnityEngine;

namespace KanKikuchi.AudioManager
{
	/// <summary>
	/// BGMの再生を補助するクラス
	/// </summary>
	public class BGMAssistant : AudioAssistant
	{
		/// <summary>
		/// AudioClipをBGMManagerに渡して再生する
		/// </summary>
		public override void Play()
		{
			BGMManager.Instance.Play(_audioClip, _volumeRate, _delay, _pitch);
			if (_fadeInDuration > 0) { BGMManager.Instance.FadeIn(_audioClip.name, _fadeInDuration); }
		}
	}
}
