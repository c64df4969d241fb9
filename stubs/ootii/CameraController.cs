// Stand-in for the ootii camera rig (com.ootii.Cameras, com.ootii.Actors): plain; the controller
// only holds the anchor it follows.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class BaseCameraRig : MonoBehaviour { }

    public class CameraController : BaseCameraRig
    {
        public Transform Anchor;
    }

    public class CameraMotor { }
}

namespace com.ootii.Actors
{
    public interface ICharacterController { }
}
