/*
 * Tracks the player's health, shows it as text each frame and runs the death sequence. TakeDamage
 * lowers health and, at zero or below, starts HandleDeath. HandleDeath disables movement and the
 * character controller, frees the cursor, waits disableDelay and then calls CheckDeath. CheckDeath
 * either replaces the player with a Demon instance when the GameManager kill count is at least 10,
 * or loads scene index 2. SetHealthToMax reverses what HandleDeath disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    [Header("Health")]
    [SerializeField] private float maxHealth = 100f;
    [SerializeField] public float currentHealth = 100f;

    [Header("Death")]
    [SerializeField] private string dieTrigger = "Die";
    [SerializeField] private string hitTrigger = "Hit";
    [SerializeField] private float disableDelay = 1.2f;

    private Animator animator;
    private CharacterController controller;
    private MonoBehaviour playerMovement; 

    private bool isDead = false;

    [SerializeField] private Text Health;

    public bool IsDead => isDead;

    [SerializeField] private GameObject Demon;
    private void Awake()
    {
        // Brings a serialized starting value above maxHealth down to it.
        currentHealth = Mathf.Min(currentHealth, maxHealth);

        animator = GetComponentInChildren<Animator>();
        controller = GetComponent<CharacterController>();
        // Takes whichever MonoBehaviour GetComponent returns first, then prefers a PlayerMovement
        // if one exists, so death disables that script.
        playerMovement = GetComponent<MonoBehaviour>(); 
        PlayerMovement pm = GetComponent<PlayerMovement>();
        if (pm != null)
            playerMovement = pm;
    }
    public void TakeDamage(float amount)
    {
        if (isDead) return;
        // Health is not floored at zero here, so the displayed value can go negative.
        currentHealth -= amount;
        Debug.Log($"PlayerHealth: Took {amount} dmg, HP = {currentHealth}/{maxHealth}");
        if (animator != null && !string.IsNullOrEmpty(hitTrigger))
            animator.SetTrigger(hitTrigger);

        // HandleDeath sets isDead before its first wait, so later hits return early and the
        // sequence starts only once.
        if (currentHealth <= 0f)
            StartCoroutine(HandleDeath());
    }

    private IEnumerator HandleDeath()
    {
        if (isDead) yield break;
        isDead = true;
        if (playerMovement != null)
            playerMovement.enabled = false;
        if (controller != null)
            controller.enabled = false;
        if (animator != null && !string.IsNullOrEmpty(dieTrigger))
            animator.SetTrigger(dieTrigger);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Debug.Log("PlayerHealth: Player died");
        yield return new WaitForSeconds(disableDelay);
        CheckDeath();
    }
    public void Heal(float amount)
    {
        if (isDead) return;
        // Adds and clamps to the range 0 to maxHealth, e.g. 90 + 15 gives 100 with the default
        // maximum.
        currentHealth = Mathf.Clamp(currentHealth + amount, 0f, maxHealth);
    }
    public void SetHealthToMax()
    {
        currentHealth = maxHealth;
        // Clearing isDead and re-enabling movement and the controller undoes HandleDeath's effects
        // on them.
        isDead = false;
        if (playerMovement != null) playerMovement.enabled = true;
        if (controller != null) controller.enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    private void Update()
    {
        Health.text = $"{currentHealth} / {maxHealth}";
    }
    private void CheckDeath()
    {
        // With 10 or more kills, a Demon spawns at the player's position and rotation and the
        // player object is removed; otherwise scene index 2 is loaded.
        if (FindObjectOfType<GameManager>().Killed >= 10)
        {
            Instantiate(Demon, transform.position, transform.rotation);
            Destroy(this.gameObject);
            return;
        }
        SceneManager.LoadScene(2);
    }
}
