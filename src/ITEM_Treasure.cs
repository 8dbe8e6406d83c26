/*
 * Treasure pickup launched with a random sideways impulse toward the player's side and a fixed
 * upward impulse, then left to fall under physics. Dropping below y = -19.5 takes two steps off
 * GameManager's shared bonus table step, not below 0, and destroys it, while touching the player
 * freezes it in
 * place and starts its _Get animation. addScore turns the current step into a score from _myScore,
 * shows it as bonus text and advances the step by one.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class ITEM_Treasure : MonoBehaviour
{

	//アニメーター取得
	Animator anim;
	SpriteRenderer sr;
	Collider2D cols;
	Rigidbody2D rb2D;

	private Vector2 _player;
	float vx;

	[SerializeField] int _pushUp = 16;
	public int[] _myScore;
	public string _bonusName;
	public GameObject _getMore;



	void Start()
	{
		//SE Stop
		SEManager.Instance.Stop();

		//プレイヤー位置　取得
		_player = GameManager.instance._PlayerPosition;

		//アニメーター取得
		anim = GetComponent<Animator>();
		sr = GetComponent<SpriteRenderer> ();
		cols = GetComponent<Collider2D>();
		rb2D = GetComponent<Rigidbody2D>();

		// Integer arguments make Random.Range return a whole number from 2 to 7, so the sideways
		// impulse is one of those values.
		vx = Random.Range(2, 8);

		// プレイヤーの方向を向いて飛んでくる
		if (_player.x < transform.position.x)
		{
			vx = -vx;
		}

		rb2D.AddForce(transform.right * vx, ForceMode2D.Impulse);
		rb2D.AddForce(transform.up * _pushUp, ForceMode2D.Impulse);
	}

	void Update(){

		//指定Y距離に達したら消える
		if (transform.position.y < -19.5f)
		{
			GameManager.instance._bonusTablePoints = Mathf.Max(0, GameManager.instance._bonusTablePoints - 2);
			Destroy(gameObject);
		}


		//指定X距離に達したら方向転換
		if (transform.position.x < -18 || transform.position.x > 18)
		{
			// While x stays beyond ±18, an impulse opposite to the launch direction is added on
			// every frame, not just once.
			rb2D.AddForce(transform.right * (vx*-1), ForceMode2D.Impulse);
		}

	}


	private void addScore(){
		if(GameManager.instance._OnBonusText){
			GameManager.instance._OnBonusText = false;
		}

		// The bonus step picks the score: step 3 awards _myScore[3], and any step of 7 or more
		// awards _myScore[7] and also raises the rank. So _myScore needs at least eight entries,
		// and the step must not be negative.
		if(GameManager.instance._bonusTablePoints >= 7){
			GameManager.instance._score += _myScore[7];
			GameManager.instance._bonusTargetPoints = _myScore[7];
			GameManager.instance._gameRank ++;  //ゲームランクの上昇
		}else{
			GameManager.instance._score += _myScore[GameManager.instance._bonusTablePoints];
			GameManager.instance._bonusTargetPoints = _myScore[GameManager.instance._bonusTablePoints];
		}

		// ゲットのSEを鳴らす
		if (MusicManager.instance._hudsonSE)
		{
			MusicManager.instance._PlayerSystemSE(6, true);
		}
		else
		{
			MusicManager.instance._PlayerSystemSE(5, true);
		}

		
		BonusText.Instance.DisplayText(_bonusName, GameManager.instance._bonusTargetPoints + "<size=24> pts</size>");
		GameManager.instance._OnBonusText = true;

		GameManager.instance._bonusTablePoints++;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player") {	//プレイヤーの場合

			cols.enabled = false; 				//当たり判定除外
			anim.SetBool ("_Get", true);		//アニメーションを再生
			rb2D.isKinematic = true;			//物理演算に影響を受けない
			rb2D.velocity = Vector3.zero;		// 速度をゼロにする
		}
	}

	//エフェクト削除
	public void DeleteExplosion(){

		Destroy (this.gameObject);	//アイテム削除
		
	}

}
