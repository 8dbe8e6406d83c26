/*
 * Deactivates itself at start when _notAction is set and rank is 100 or lower.
 */
using UnityEngine;

public class EN_Zako0006: MonoBehaviour
{
    [SerializeField] private bool _notAction;

    void Start()
    {
        if (GameManager.instance._gameRank <= 100 && _notAction){
            gameObject.SetActive(false);
        }
    }
}
