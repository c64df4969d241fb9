/*
 * On each new primary-button press, casts a ray from the main camera through the pointer. On a
 * hit, this object moves off the surface and is sent as a target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        private void Update()
        {
            if (!ControlFreak2.CF2Input.GetMouseButtonDown(0))
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(ControlFreak2.CF2Input.mousePosition);
            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit))
            {
                // Offset along the surface normal: with the default 1.5, the object sits 1.5 units
                // out from the hit face.
                transform.position = raycastHit.point + (raycastHit.normal * surfaceOffset);
                if (setTargetOn != null)
                {
                    setTargetOn.SendMessage("SetTarget", transform);
                }
            }		
        }
    }
}
