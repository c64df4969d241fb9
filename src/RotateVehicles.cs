/*
 * Swings this object back and forth without end, tweening its rotation to 26 and then to -48
 * degrees about Y for ten seconds each, with each completion starting the next swing.
 * ChangeVehicle moves to the next vehicle, wrapping to the first after the last, and keeps only
 * that one active.
 */
using UnityEngine;
using DG.Tweening;
public class RotateVehicles : MonoBehaviour
{
    public GameObject[] vehicles;
    int count;
    // Start is called before the first frame update
    void Start()
    {
        RoateNow();
    }

    void RoateNow()
    {
        this.gameObject.transform.DORotate(new Vector3(0, 26, 0), 10).OnComplete(() =>
        {
            this.gameObject.transform.DORotate(new Vector3(0, -48, 0), 10).OnComplete(() =>
            {
                RoateNow();

            });
        });
    }

    void ChangeVehicle()
    {
        count++;
        if (count >= vehicles.Length)
        {
            count = 0;
        }
        for (int i = 0; i < vehicles.Length; i++)
        {
            if (count == i)
            {
                vehicles[i].SetActive(true);
            }
            else
            {
                vehicles[i].SetActive(false);
            }
        }

    }
}
