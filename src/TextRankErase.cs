/*
 * Hides this object once at start if the game rank has reached _eraseRank; for example rank 3
 * against an _eraseRank of 3 hides it.
 */
using UnityEngine;

public class TextRankErase : MonoBehaviour
{
    [Header("EraceRankが0の場合は「GET MORE!」表示は消えません")]
    public int _eraseRank;
    void Start()
    {
        if(_eraseRank!=0&&GameManager.instance._gameRank>=_eraseRank)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }
}
