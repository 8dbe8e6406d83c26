/*
 * Shows the shield gauge as one of six Animator states, chosen each frame from GameManager's gauge
 * value and broken flag.
 */
using UnityEngine;

public class Item_Shields : MonoBehaviour
{
    private float _shieldNokori;
    Animator _animator;
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        _shieldNokori = GameManager.instance._shieldGauge;

        if (GameManager.instance._shieldBroken == false)
        {
            // Bands run from full down: above 0.9, above 0.75, above 0.5, above 0.25, then 0 to
            // 0.25; a gauge of 0.6 plays Item_Shields2, and values above 1 or below 0 start no
            // state.
            if (_shieldNokori <= 1 && _shieldNokori > 0.9f)
            {
                _animator.Play("Item_Shields");
            }
            else if (_shieldNokori <= 0.9f && _shieldNokori > 0.75f)
            {
                _animator.Play("Item_Shields1");
            }
            else if (_shieldNokori <= 0.75f && _shieldNokori > 0.50f)
            {
                _animator.Play("Item_Shields2");
            }
            else if (_shieldNokori <= 0.50f && _shieldNokori > 0.25f)
            {
                _animator.Play("Item_Shields3");
            }
            else if (_shieldNokori <= 0.25f && _shieldNokori >= 0f)
            {
                _animator.Play("Item_Shields4");
            }
        }
        else
        {
            // A broken shield shows this last state whatever the gauge reads.
            _animator.Play("Item_Shields5");
        }
    }
}
