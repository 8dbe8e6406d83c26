/*
 * Deactivates a bullet once its y position reaches 22 or more, checked every physics step; Start
 * caches its sprite, body, animator and collider.
 */
using UnityEngine;

public class Bullet00 : MonoBehaviour
{
    SpriteRenderer _sr;
    Rigidbody2D _rb;
    Animator _anim;
    Collider2D _col;

    private void OnEnable()
    {

    }

    void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
        _col = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        if (this.transform.position.y >= 22)
        {
            gameObject.SetActive(false);
        }
    }
}
