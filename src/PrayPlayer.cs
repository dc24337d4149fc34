using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the arm out and back on W, A, S or D and plays the next prayer sound for each move.
/// </summary>
public class PrayPlayer : MonoBehaviour
{
    public GameObject Arm;
    public float smoothAmount = 6f;
    public float rotationAmount = 5f; // оставлено для совместимости, теперь не используется
    public float moveAmount = 0.2f; // сколько единиц туда (на эту же величину назад возвращаемся)
    public float moveDuration = 0.4f; // общая длительность движения туда и обратно

    private Quaternion initialRotation;
    private Quaternion targetRotation;

    private Vector3 initialLocalPosition;
    private bool isMoving = false;


    [SerializeField] private AudioSource AS;
    [SerializeField] private AudioClip[] praySound;
    [SerializeField] private int now;
    void Start()
    {
        if (Arm == null)
        {
            // Если в инспекторе не назначили, используем gameObject как запасной вариант
            Arm = this.gameObject;
            Debug.LogWarning("PrayPlayer: Arm was not assigned. Using this.gameObject as fallback.");
        }

        initialRotation = Arm.transform.localRotation;
        initialLocalPosition = Arm.transform.localPosition; // сохраняем начальную позицию в локальных координатах
        targetRotation = initialRotation;
    }

    void Update()
    {
        if (Arm == null) return;

        // D — туда (вправо в локальных осях), затем обратно
        if (Input.GetKeyDown(KeyCode.D) && !isMoving)
        {
            StartCoroutine(MoveLocalAndBack(Vector3.right));
            // The sound plays only when a move actually starts, so presses during a move are
            // silent.
            PlaySound();
        }
        // A — туда (влево в локальных осях), затем обратно
        else if (Input.GetKeyDown(KeyCode.A) && !isMoving)
        {
            StartCoroutine(MoveLocalAndBack(Vector3.left));
            PlaySound();
        }
        // W — туда (вверх в локальных осях), затем обратно
        else if (Input.GetKeyDown(KeyCode.W) && !isMoving)
        {
            StartCoroutine(MoveLocalAndBack(Vector3.up));
            PlaySound();
        }
        // S — туда (вниз в локальных осях), затем обратно
        else if (Input.GetKeyDown(KeyCode.S) && !isMoving)
        {
            StartCoroutine(MoveLocalAndBack(Vector3.down));
            PlaySound();
        }

        // Плавно интерполируем поворот применительно к Arm
        Arm.transform.localRotation = Quaternion.Lerp(Arm.transform.localRotation, targetRotation, Time.deltaTime * smoothAmount);
    }

    /// <summary>
    /// Moves from the saved starting position to one moveAmount away and back over moveDuration,
    /// and clears isMoving at the end.
    /// </summary>
    IEnumerator MoveLocalAndBack(Vector3 localDirection)
    {
        isMoving = true;

        Vector3 start = initialLocalPosition;
        // Built from the saved start rather than the current position, so every move ends where
        // the arm began; for example, 0.2 gives a 0.2 unit offset in any direction.
        Vector3 target = initialLocalPosition + localDirection.normalized * moveAmount;

        // делим moveDuration на две части: туда и обратно
        float half = Mathf.Max(0.0001f, moveDuration * 0.5f);

        // движение туда: изменяем localPosition
        float t = 0f;
        while (t < half)
        {
            t += Time.deltaTime;
            float a = Mathf.Clamp01(t / half);
            // SmoothStep eases the motion in and out at both ends.
            Arm.transform.localPosition = Vector3.Lerp(start, target, Mathf.SmoothStep(0f, 1f, a));
            yield return null;
        }
        // гарантируем конечную точку
        Arm.transform.localPosition = target;

        // движение обратно: возвращаем localPosition
        t = 0f;
        while (t < half)
        {
            t += Time.deltaTime;
            float a = Mathf.Clamp01(t / half);
            Arm.transform.localPosition = Vector3.Lerp(target, start, Mathf.SmoothStep(0f, 1f, a));
            yield return null;
        }
        // гарантируем возвращение к начальной позиции
        Arm.transform.localPosition = start;


        isMoving = false;
    }

    /// <summary>
    /// Goes through the clips in order and starts again at 0 after the last one.
    /// </summary>
    void PlaySound()
    {
        AS.PlayOneShot(praySound[now]);
        now++;
        if(now >= praySound.Length)
        {
            now = 0;
        }
    }
}
