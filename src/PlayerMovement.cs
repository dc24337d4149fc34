using UnityEngine;

/// <summary>
/// Holds the player's block while the right mouse button is down; an enemy's landed attack is
/// multiplied by BlockDamageMultiplier while it is held.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [SerializeField] public float BlockDamageMultiplier = 0.5f;

    public bool IsBlockingState { get; private set; }

    void Update()
    {
        IsBlockingState = Input.GetMouseButton(1);
    }
}
