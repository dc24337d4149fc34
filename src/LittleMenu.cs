using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons for quitting and loading scenes by build index; in a menu scene it shows the
/// cursor.
/// </summary>
public class LittleMenu : MonoBehaviour
{
    [SerializeField] private bool IsMenu;
    // Start is called before the first frame update
    void Start()
    {
        if (IsMenu)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void NextCutScene(int index)
    {
        SceneManager.LoadScene(index);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
