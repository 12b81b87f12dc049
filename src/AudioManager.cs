/*
 * Keeps one scene-wide AudioSource behind a static Instance so any script can play one-shot
 * effects.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioSource _audioSource;
    public static AudioManager Instance;

    private void Awake()
    {
        Instance = this;
    }


    public void PlaySfx(AudioClip audioClip )
    {
        _audioSource.PlayOneShot(audioClip); 
    }

}
