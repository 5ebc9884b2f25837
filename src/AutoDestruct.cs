/*
 * Polls the attached particle system every 0.1 s after enable and destroys the object once no
 * particles remain.
 */
using UnityEngine;


public class AutoDestruct : MonoBehaviour
{
    ParticleSystem ps;

    private void OnEnable()
    {
        ps = GetComponent<ParticleSystem>();
        InvokeRepeating("CheckActive", 0.1f, 0.1f);
    }

    private void CheckActive()
    {
        if (!ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
