/*
 * Abstract base for components that play one AudioClip with volume rate, delay, pitch and fade-in
 * length set in the inspector. The properties read and write those fields as they are, with no
 * range checks. Subclasses supply Play, and Start calls it automatically when _isAutoPlay is set.
 */
using UnityEngine;

namespace KanKikuchi.AudioManager
{
	/// <summary>
	/// オーディオを補助するクラスの継承元クラス
	/// </summary>
	public abstract class AudioAssistant : MonoBehaviour
	{
		[SerializeField]
		protected AudioClip _audioClip;
		[SerializeField]
		protected bool _isAutoPlay;
		/// <summary>
		/// Volume rate and pitch default to 1, which plays the clip unchanged; delay and fade-in
		/// default to 0.
		/// </summary>
		[SerializeField]
		protected float _volumeRate = 1;
		[SerializeField]
		protected float _delay;
		[SerializeField]
		protected float _pitch = 1;
		[SerializeField]
		protected float _fadeInDuration;

		/// <summary>
		/// AudioClipを設定・取得する
		/// </summary>
		public AudioClip AudioClip
		{
			get { return _audioClip; }
			set { _audioClip = value; }
		}

		/// <summary>
		/// 自動で再生するか設定・取得する
		/// </summary>
		public bool IsAutoPlay
		{
			get { return _isAutoPlay; }
			set { _isAutoPlay = value; }
		}

		/// <summary>
		/// 音量を設定・取得する
		/// </summary>
		public float VolumeRate
		{
			get { return _volumeRate; }
			set { _volumeRate = value; }
		}

		/// <summary>
		/// 再生を遅らせる時間を設定・取得する
		/// </summary>
		public float Delay
		{
			get { return _delay; }
			set { _delay = value; }
		}

		/// <summary>
		/// ピッチを設定・取得する
		/// </summary>
		public float Pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		/// <summary>
		/// フェードインさせる長さ(秒)を設定・取得する
		/// </summary>
		public float FadeInDuration
		{
			get { return _fadeInDuration; }
			set { _fadeInDuration = value; }
		}

		/// <summary>
		/// AudioClipをAudioSourceに設定して再生する
		/// </summary>
		public abstract void Play();

		/// <summary>
		/// 最初だけ呼ばれる処理
		/// </summary>
		protected virtual void Start()
		{
			// A subclass that overrides Start must call base.Start to keep autoplay working.
			if (_isAutoPlay) { Play(); }
		}
	}
}
