using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    void Start()
    {
        Time.timeScale = 0;
    }

    public void ResumeButton()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    public void ExitButton()
    {
        Application.Quit();
    }
}
