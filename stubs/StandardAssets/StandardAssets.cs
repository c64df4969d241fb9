// Stand-in for Unity's Standard Assets: the free-look camera (plain; it holds its target and look
// angle), its wall-clip guard, and the pause menu whose MenuOff turns the menu off and lets time
// run at scale 1 again.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float m_LookAngle;
        public Transform Target { get; private set; }
        public void SetTarget(Transform newTransform) => Target = newTransform;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance = 0.5f;
    }
}

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        Time.timeScale = 1;
    }
}
