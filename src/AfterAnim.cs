using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the cutscene flow; its methods have no caller in this class and take no parameters.
/// </summary>
public class AfterAnim : MonoBehaviour
{
    [SerializeField] private GameObject cameraW;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Turns the camera object on before turning this object off, because once inactive this
    /// object's scripts stop running.
    /// </summary>
    void AfterMenu()
    {
        cameraW.SetActive(true);
        gameObject.SetActive(false);
    }

    void AfterFirstScene()
    {
        // Build index 1.
        SceneManager.LoadScene(1);
    } 
    void AfterLastScene()
    {
        // Build index 0.
        SceneManager.LoadScene(0);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
