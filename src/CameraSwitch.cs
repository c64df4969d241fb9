/*
 * NextCamera activates the next object and deactivates the rest, wrapping from the last back to
 * the first. It then shows the active object's name in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

/*Switch Camera Atributes*/

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;
    private int m_CurrentActiveObject;

    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
