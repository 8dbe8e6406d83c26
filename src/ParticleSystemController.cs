/*
 * Deactivates its object once the attached ParticleSystem stops playing. An inactive object gets
 * no Update, so reactivation has to come from elsewhere.
 */
using UnityEngine;

public class ParticleSystemController : MonoBehaviour
{
    private ParticleSystem _BulletHit;
    // Start is called before the first frame update
    void Start()
    {
        _BulletHit = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_BulletHit.isPlaying)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
