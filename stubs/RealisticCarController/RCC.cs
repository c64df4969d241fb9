// Stand-in for Realistic Car Controller: a plain vehicle whose gas and speed the host sets, and
// the camera that follows the player's car.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float gasInput;
    public float speed;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
