using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the kill count and opens the door once enough kills are counted.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField] public int Killed;
    [SerializeField] private Text KilledP;
    [SerializeField] private GameObject DoorTrigger;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        KilledP.text = $"Убитых людей : {Killed}";
        // Nothing here turns the door off again, so after 36 kills it stays open.
        if(Killed >= 36)
        {
            DoorTrigger.SetActive(true);
        }
    }
}
