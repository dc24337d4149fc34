/*
 * Caches the required AudioSource at Start and plays a given clip on it as a one-shot, which can
 * overlap clips already playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class PlaySound : MonoBehaviour
{
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void PlaySoundMethod(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    void Update()
    {
        
    }
}
