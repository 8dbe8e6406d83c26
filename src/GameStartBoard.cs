/*
 * _StartRoutine begins play by setting GameManager's _gameStart flag and unlocking the enemy
 * emitter.
 */
using UnityEngine;

public class GameStartBoard : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void _StartRoutine()
    {
        GameManager.instance._gameStart = true;           
        GameManager.instance._enemyEmitterLock = false;
    }
}
