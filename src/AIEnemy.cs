/*
 * Melee enemy that stands idle until aggroed, then chases the player with a NavMeshAgent, turns
 * itself by hand to face its motion, and strikes through a timed coroutine. Update drives
 * movement, animation and the start of attacks. OnHit applies damage, aggroes listed allies and
 * records the hit time. DoAttack damages the player after a wind-up, and Die counts the kill, adds
 * health to the player and schedules removal. lastHitTime is shared state: a recent hit both
 * blocks starting an attack and cancels one still in its wind-up, while isAttacking keeps Update
 * from moving the agent or starting a second attack.
 */
using System.Collections;
using UnityEngine;

public class AIEnemy : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField] private float health = 100f;
    [SerializeField] private float headMultiplier = 2f;

    [Header("Movement")]
    [SerializeField] private float moveSpeed = 3.5f;
    [SerializeField] private float stopDistance = 1.2f;
    [SerializeField] private float rotationSpeed = 10f;

    [Header("Attack")]
    [SerializeField] private float attackDamage = 15f;
    [SerializeField] private float attackInterval = 1.2f;
    [SerializeField] private float attackDelay = 0.35f;
    [SerializeField] private float attackRange = 1.4f;
    /// <summary>
    /// DoAttack overwrites this with "Attack" or "Attack2" before each use, so the inspector value
    /// only matters to the resets in OnHit and Die before the first attack.
    /// </summary>
    [SerializeField] private string attackTrigger = "Attack";

    [Header("Death")]
    [SerializeField] private float destroyDelay = 3f;

    private Transform player;
    private PlayerHealth playerHealth;
    public Animator animator;
    private UnityEngine.AI.NavMeshAgent agent;

    [Header("Combat (hit handling)")]
    [SerializeField] private float attackBlockAfterHit = 0.8f;
    private bool isDead = false;
    public bool isAggro = false;
    private bool isAttacking = false;
    /// <summary>
    /// Toggles between 0 and 1 to alternate the two attack animations.
    /// </summary>
    private int AttackI = 0;

    /// <summary>
    /// Starting at -10 puts both timestamps far in the past, so neither the attack cooldown nor the
    /// post-hit block applies at the start of play.
    /// </summary>
    private float lastAttackTime = -10f;
    private float lastHitTime = -10f;

    [SerializeField] AIEnemy[] HisFriends;

    [SerializeField] private AudioClip[] punchSounds;
    [SerializeField] private AudioSource ass;

    [SerializeField] private GameObject GandSpeaker;
    void Start()
    {
        player = GameObject.FindWithTag("Player")?.transform;
        if (player != null)
        {
            playerHealth = player.GetComponent<PlayerHealth>();
        }

        animator = GetComponentInChildren<Animator>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

        if (agent != null)
        {
            agent.speed = moveSpeed;
            agent.stoppingDistance = stopDistance;
            // Rotation is left to Update, which turns the enemy toward its velocity or toward the
            // player with its own Slerp.
            agent.updateRotation = false;
            agent.updatePosition = true;
        }
    }

    void Update()
    {
        if (player == null)
        {
            // Keeps looking up the player by tag every frame until one exists, so an enemy present
            // before the player still finds it.
            player = GameObject.FindWithTag("Player")?.transform;
            if (player != null)
                playerHealth = player.GetComponent<PlayerHealth>();
        }

        if (isDead || player == null)
            return;

        // если не агрессивен — стоим
        if (!isAggro)
        {
            // An attack in progress manages the agent itself, so the agent is left alone here.
            if (agent != null && !isAttacking)
                agent.isStopped = true;
            if (animator != null)
                animator.SetBool("IsRunning", false);
            return;
        }

        // управление NavMeshAgent
        if (agent != null)
        {
            if (isAttacking)
            {
                agent.isStopped = true;
            }
            else
            {
                agent.isStopped = false;
                agent.SetDestination(player.position);
            }
        }

        // направление к игроку (горизонталь)
        Vector3 toPlayer = player.position - transform.position;
        toPlayer.y = 0f;

        // фактическая скорость
        Vector3 actualVelocity = toPlayer;
        if (agent != null)
        {
            // Below a speed of 0.1 (squared 0.01) the agent counts as standing, and the enemy
            // faces the player instead of its velocity.
            if (agent.velocity.sqrMagnitude > 0.01f)
            {
                actualVelocity = agent.velocity;
                actualVelocity.y = 0f;
            }
        }

        // поворот
        if (actualVelocity.sqrMagnitude > 0.001f)
        {
            Quaternion targetRot = Quaternion.LookRotation(actualVelocity.normalized);
            // Eased turn: at 60 frames per second with rotationSpeed 10, about 17% of the
            // remaining angle is closed each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * rotationSpeed);
        }

        // анимация бега
        bool runningNow = agent != null ? (agent.velocity.sqrMagnitude > 0.04f && !isAttacking) : ((toPlayer.magnitude > stopDistance) && !isAttacking);
        if (animator != null)
            animator.SetBool("IsRunning", runningNow);

        // не атакуем сразу после попадания
        if (Time.time - lastHitTime < attackBlockAfterHit)
            return;

        // атака при малом расстоянии
        float dist = Vector3.Distance(transform.position, player.position);
        if (!isAttacking && (Time.time - lastAttackTime >= attackInterval) && dist <= attackRange)
        {
            StartCoroutine(DoAttack());
        }
    }

    // Called when a hit lands on this enemy
    public void OnHit(float damage, Transform hitPart = null, string specificAnimName = null)
    {
        // Dead enemies ignore further hits, which also keeps Die from running twice.
        if (isDead) return;
        if (GandSpeaker != null)
        {
            GandSpeaker.SetActive(false);
        }
        // Each listed ally that is not yet aggroed and still alive becomes aggroed and gets its
        // Agro animator flag set, so one hit pulls in the group.
        for (int i = 0; i < HisFriends.Length; i++)
        {
            if (HisFriends != null && !HisFriends[i].isAggro && !HisFriends[i].isDead)
            {
                HisFriends[i].isAggro = true;
                HisFriends[i].animator.SetBool("Agro", true);
            }
        }
        // The hit time both blocks new attacks in Update and cancels the damage of a DoAttack
        // still in its wind-up.
        lastHitTime = Time.time;

        // коэффициент для головы
        if (hitPart != null && hitPart.CompareTag("Head"))
        {
            // For example, 20 damage to a part tagged Head becomes 40 with the default multiplier
            // of 2.
            damage *= headMultiplier;
        }

        health -= damage;

        // агр при любом попадании
        isAggro = true;

        if (animator != null)
        {
            // Clearing a pending attack trigger keeps a queued attack animation from playing after
            // the hit reaction.
            animator.ResetTrigger(attackTrigger);

            if (!string.IsNullOrEmpty(specificAnimName))
            {
                // A named state plays from its start on layer 0 in place of the generic Hit
                // trigger.
                animator.Play(specificAnimName, 0, 0f);
            }
            else
            {
                animator.ResetTrigger("Hit");
                animator.SetTrigger("Hit");
            }
        }
        // Random.Range with integer bounds excludes the upper bound, so any clip in punchSounds
        // can be picked.
        ass.PlayOneShot(punchSounds[UnityEngine.Random.Range(0, punchSounds.Length)]);
        if (health <= 0f)
        {
            Die();
        }
    }

    /// <summary>
    /// One attack runs as a wind-up of attackDelay, then damage if still valid, then 0.2 s of
    /// recovery; every exit path clears isAttacking so Update can start the next attack.
    /// </summary>
    private IEnumerator DoAttack()
    {
        isAttacking = true;
        // The cooldown is measured from the start of the attack, not its end.
        lastAttackTime = Time.time;

        if (agent != null) agent.isStopped = true;

        if (animator != null)
        {
            // The first attack uses Attack, the next Attack2, then back again.
            if(AttackI == 0)
            {
                attackTrigger = "Attack";
                AttackI = 1;
            }
            else if (AttackI == 1)
            {
                attackTrigger = "Attack2";
                AttackI= 0;
            }
            animator.ResetTrigger(attackTrigger);
            animator.SetTrigger(attackTrigger);
        }

        // Wind-up: whether damage lands is decided only after this delay, from the state at that
        // moment.
        yield return new WaitForSeconds(attackDelay);

        // A hit during the wind-up cancels the strike and frees the agent.
        if (Time.time - lastHitTime < attackBlockAfterHit)
        {
            isAttacking = false;
            if (agent != null && !isDead) agent.isStopped = false;
            yield break;
        }

        if (isDead || player == null)
        {
            isAttacking = false;
            if (agent != null && !isDead) agent.isStopped = false;
            yield break;
        }
        float finalDamage = attackDamage;
        // The player must still be within attackRange after the wind-up, so stepping away avoids
        // the blow.
        if (Vector3.Distance(transform.position, player.position) <= attackRange)
        {
            var pm = player.GetComponent<PlayerMovement>();
            if (pm != null && pm.IsBlockingState)
            {
                // A blocking player takes a share of the damage, e.g. 15 with a multiplier of 0.5
                // gives 7.5.
                finalDamage = attackDamage * pm.BlockDamageMultiplier;
            }

            // попытка вызвать PlayerHealth.TakeDamage рефлексией (если есть)
            var comp = player.gameObject.GetComponent("PlayerHealth");
            if (comp != null)
            {
                var method = comp.GetType().GetMethod("TakeDamage");
                method?.Invoke(comp, new object[] { finalDamage });
            }
        }

        // Short recovery before the enemy can move again.
        yield return new WaitForSeconds(0.2f);
        isAttacking = false;

        if (agent != null && !isDead) agent.isStopped = false;
    }

    private void Die()
    {
        // Guard so the kill is counted and the player rewarded only once.
        if (isDead) return;
        FindObjectOfType<GameManager>().Killed++;
        // Adds 15 straight to currentHealth rather than through Heal, so Heal's maxHealth clamp
        // does not apply here.
        FindObjectOfType<PlayerHealth>().currentHealth += 15f;
        isDead = true;
        isAggro = false;
        // Stops a running DoAttack so it cannot damage the player after death; this must come
        // before DestroyAfterDelay starts, since it would cancel that too.
        StopAllCoroutines();

        if (animator != null)
        {
            animator.SetBool("IsRunning", false);
            animator.ResetTrigger(attackTrigger);
            animator.ResetTrigger("Hit");
            animator.SetTrigger("Die");
        }

        if (agent != null)
        {
            agent.isStopped = true;
            agent.enabled = false;
        }

        // Disabling every child collider takes the body out of physics contacts and queries while
        // it lingers.
        var cols = GetComponentsInChildren<Collider>();
        foreach (var c in cols) c.enabled = false;

        StartCoroutine(DestroyAfterDelay());
    }

    private IEnumerator DestroyAfterDelay()
    {
        // The corpse stays for destroyDelay seconds so the death animation can play.
        yield return new WaitForSeconds(destroyDelay);
        Destroy(gameObject);
    }
}
