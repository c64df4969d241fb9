/*
 * Keeps the first object carrying this script alive across scene loads and destroys every later
 * one, because the flag is static and shared by all instances, whatever object they sit on.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    static bool created = false;

    void Awake()
    {
        Debug.Log("Dont destroy : " + gameObject.name);
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
