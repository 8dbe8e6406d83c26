/*
 * An enemy bullet that moves down at a rank-scaled speed with a constant random sideways drift.
 */
using UnityEngine;

public class ENBullet004_Kakinotane : MonoBehaviour
{
	public float _defaultSpeed = 1f;
	private Vector3 enemyPos;
	// vx用変数
	private float _vx;
	private float _speed;

	// Start is called before the first frame update
	void Start()
	{
		_speed = _defaultSpeed * GameManager.instance._enemyBulletMultiplier;
		// ゲーム開始時に瞬間的に動かないよう、_vxに乱数をいれる
		_vx = Random.Range(-16, 16) * (GameManager.instance._enemyBulletMultiplier * 0.5f);
	}

	void Update()
	{
		// 弾が常時ランダムに揺れている
		transform.position += new Vector3(_vx, -_speed, 0) * Time.deltaTime;
	}
}
