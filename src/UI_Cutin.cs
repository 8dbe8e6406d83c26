/*
 * Plays a series of cut-ins in turn. Each time GameManager raises _uICutin, the flag is cleared, a
 * sound plays, and the current cut-in is shown. When its animator reports normalized time of 1 or
 * more, the cut-in is hidden and the index moves on, wrapping to the first.
 */
using UnityEngine;

public class UI_Cutin : MonoBehaviour
{
    [SerializeField]private GameObject[] _cutIn;
    private int _cutNumber; 
    private Animator _animator;

    void Start()
    {
        // With no cut-ins set, it logs an error and leaves them untouched.
        if (_cutIn == null || _cutIn.Length == 0)
        {
            Debug.LogError("CutIn objects not set correctly!");
            return;
        }

        foreach (var item in _cutIn)
        {
            item.SetActive(false);
        }
    }

    void Update()
    {
        if (GameManager.instance._uICutin)
        {
            // Clearing the flag right away means each request shows only one cut-in.
            GameManager.instance._uICutin = false;
            MusicManager.instance._PlayerSystemSE(12, true);
            ActivateCutIn();
        }

        if (_animator != null )
        {
            if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                _CutInFinish();
            }
        }
    }

    private void ActivateCutIn()
    {
        // The index stays within range because _CutInFinish wraps it to 0.
        if (_cutNumber < _cutIn.Length)
        {
            _cutIn[_cutNumber].SetActive(true);
            _animator = _cutIn[_cutNumber].GetComponent<Animator>();
        }
    }

    public void _CutInFinish()
    {
        _cutIn[_cutNumber].SetActive(false);
        // Moves to the next cut-in, and back to the first after the last one.
        _cutNumber++;
        if (_cutNumber >= _cutIn.Length)
        {
            _cutNumber = 0;
        }
    }
}
