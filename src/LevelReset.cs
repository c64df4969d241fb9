/*
 * On a pointer click, it reloads, by name, the first of the currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name);
    }

    private void Update()
    {
    }
}
