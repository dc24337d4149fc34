/*
 * Plays a random impact clip each time GO is called, at most once per stepCooldown seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class footsteps : MonoBehaviour
{
    [Header("Настройки кулдауна")]
    public float stepCooldown = 0.2f; // время между звуками шагов
    public AudioClip[] impact;
    AudioSource audioSource;

    private float lastStepTime;
    public string currentSurface;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void GO()
    {
        // lastStepTime starts at 0, so calls in the first stepCooldown seconds of play are
        // ignored.
        if (Time.time - lastStepTime < stepCooldown)
            return;

        // The cooldown restarts only when a clip actually plays.
        if (impact != null && impact.Length > 0 && IsPlayerMoving())
        {
            audioSource.PlayOneShot(impact[Random.Range(0, impact.Length)]);
            lastStepTime = Time.time; // обновляем время последнего шага
        }
    }



    private bool IsPlayerMoving()
    {
        // Reports movement unconditionally, so GO depends only on the cooldown and the clip list.
        return true;
    }
}
