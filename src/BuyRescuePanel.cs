/*
 * While enabled, plays a random help clip and picks another a quarter second after it ends;
 * disabling stops the loop.
 */
using UnityEngine;


public class BuyRescuePanel : MonoBehaviour
{
    public AudioSource[] as_help;

    int i_rand;

    void OnEnable()
    {
        PlaySound();
    }

    void PlaySound()
    {
        i_rand = Random.Range(0, as_help.Length);
        as_help[i_rand].Play();

        Invoke("PlaySound", as_help[i_rand].clip.length + 0.25f);
    }

    void OnDisable()
    {
        CancelInvoke("PlaySound");
    }
}
