/*
 * Pickup that moves along y at speed units per second and is destroyed below y = -19.5. Touching
 * the player hides its collider and sprite. _addScore then plays system SE 1, raises GameManager's
 * item multiplier and game rank by one each, and destroys the pickup.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class SodaBar : MonoBehaviour
{

	//アニメーター取得
	Animator anim;

	SpriteRenderer sr;
	Collider2D cols;
	Rigidbody2D rb2D;

	public float speed = 1f;

	void Start(){

		//アニメーター取得
		anim = GetComponent<Animator>();

		sr = GetComponent<SpriteRenderer> ();
		cols = GetComponent<Collider2D>();
		rb2D = GetComponent<Rigidbody2D>();

	}

	void Update(){

		//一定ペースで降りてくる
		Vector2 TransPos = new Vector2 (transform.position.x, transform.position.y + speed * Time.deltaTime);
		transform.position = TransPos;


		//指定Y距離に達したら消える
		if (transform.position.y < -19.5f)
		{
			Destroy(gameObject);
		}
	}
		
		
	void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player") {    //プレイヤーの場合

            cols.enabled = false;               //当たり判定除外
            sr.enabled = false;                 //スプライト非表示化

            _addScore();
        }
    }


	public void _addScore(){
		//ゲットのSE
		MusicManager.instance._PlayerSystemSE(1, false);
		

		GameManager.instance._itemMultiples++;
				GameManager.instance._gameRank ++;  //ゲームランクの上昇
		

		DeleteExplosion();
	}


	//エフェクト削除
	public void DeleteExplosion (){

		Destroy (this.gameObject);	//アイテム削除
	}
}
