/*
 * Raises the object named UpComing when particles from this system hit it, on levels 7 and 9 only,
 * and reports a finished task to ProgressBar once the rise ends.
 */
using UnityEngine;
using DG.Tweening;

public class SandParticles : MonoBehaviour
{
    public float upComingValue=2;
    void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.name == "UpComing")
        {
            if (Preferences.Instance.Level == 7)
            {
                other.transform.DOLocalMoveY(7.84f, 10f).OnComplete(() =>
                {
                    FindObjectOfType<ProgressBar>().Progress(100);
                });
                // Removing the collider stops later particle hits from starting the tween again.
                Destroy(other.GetComponent<BoxCollider>());
            }
            else if (Preferences.Instance.Level == 9)
            {
                other.transform.DOLocalMoveY(10f, 15f).OnComplete(() =>
                {
                    FindObjectOfType<ProgressBar>().Progress(100);
                });
                Destroy(other.GetComponent<BoxCollider>());

            }
        }
    }
}
