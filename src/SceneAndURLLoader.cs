/*
 * Button hooks that turn off a child PauseMenu before loading a scene by name, or that open a URL;
 * Awake finds that PauseMenu.
 */
using UnityEngine;

/*Load Scene and pause menu off*/

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
