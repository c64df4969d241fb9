using System;
using UnityEngine;

namespace com.ootii.Cameras
{
    /// <summary>
    /// Delegate tied to a camera motor lifecycle event
    /// </summary>
    public delegate void CameraMotorEvent(CameraMotor rMotor);

    /// <summary>
    /// Delegate tied to a camera update event
    /// </summary>
    public delegate void CameraUpdateEvent(float rDeltaTime, int rUpdateCount, BaseCameraRig rCamera);
}
