/*
 * Menu button handlers: one loads the scene named Scene1, the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonControl : MonoBehaviour
{
    public void Circle()
    {
        Debug.Log("circle");
        SceneManager.LoadScene("Scene1");
    }

    public void Stop()
    {
        Debug.Log("stop");
        Application.Quit();
    }
}
