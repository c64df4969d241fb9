// Stand-in for the Reporter log viewer overlay: plain; it counts the times it is drawn.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int Draws { get; private set; }
    public void OnGUIDraw() => Draws++;
}
