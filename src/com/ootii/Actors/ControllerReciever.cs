using UnityEngine;

namespace com.ootii.Actors
{
    /// <summary>
    /// Delegate tied to a controller update
    /// </summary>
    public delegate void ControllerLateUpdateDelegate(ICharacterController rController, float rDeltaTime, int rUpdateIndex);

    /// <summary>
    /// Delegate tied to the foot planted notification
    /// </summary>
    /// <param name="rController">Character controller sending the event</param>
    public delegate void ControllerMoveDelegate(ICharacterController rController, ref Vector3 rFinalPosition, ref Quaternion rFinalRotation);
}
