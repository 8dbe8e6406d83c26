/*
 * Plays a falling-body effect: on start the object becomes a dynamic 2D physics body, may play one
 * random voice clip and is launched straight up at 30 units per second. It is removed once it
 * drops below y = -18.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

public class Spcl998_model : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;

    private int _playSound;
    void Start()
    {
        // The range is 0 to 5, and only 0 to 3 match a voice, so 4 and 5 stay silent and each
        // voice has a one-in-six chance.
        _playSound = Random.Range(0, 6);
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Dynamic;
        _ShindaPlaySound();
        rb.velocity = new Vector2(0, 30);
    }

    void Update()
    {
        if (transform.position.y < -18)
        {
            Destroy(gameObject);
        }
    }

    private void _ShindaPlaySound()
    {
        switch (_playSound)
        {
            case 0:
                // The clip is stopped before it is played, so a copy already sounding is cut off
                // rather than overlapped.
                SEManager.Instance.Stop("SE/VOICE/Voice04");
                SEManager.Instance.Play("SE/VOICE/Voice04");
                break;
            case 1:
                SEManager.Instance.Stop("SE/VOICE/Voice03");
                SEManager.Instance.Play("SE/VOICE/Voice03");
                break;
            case 2:
                SEManager.Instance.Stop("SE/VOICE/Voice02");
                SEManager.Instance.Play("SE/VOICE/Voice02");
                break;
            case 3:
                SEManager.Instance.Stop("SE/VOICE/Voice01Uh");
                SEManager.Instance.Play("SE/VOICE/Voice01Uh");
                break;
        }
    }
}
