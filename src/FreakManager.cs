/*
 * Each frame copies ControlFreak2 input axes into the command fields of the excavator, tower crane
 * and mobile crane.
 */
using UnityEngine;

public class FreakManager : MonoBehaviour
{
    public ExcavatorControl excavator;
    public CranController Crane;
    public MobileTowerCrane mobilerTowerCrane;
    void Update()
    {
        // The int cast truncates toward zero, so only a fully pushed axis gives 1 or -1; a reading
        // of 0.9 becomes 0 and the joint stays still.
        excavator.StateBody = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorHor");
        excavator.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorVer");
        excavator.StateArm = (int)ControlFreak2.CF2Input.GetAxis("ArmHandVer");
        excavator.StateHand = (int)ControlFreak2.CF2Input.GetAxis("ArmHandHor");
        Crane.StateRotatPart = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateHor");
        Crane.StateScroll = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateVer");

        mobilerTowerCrane.StateBody = (int)ControlFreak2.CF2Input.GetAxis("MobilerCranRH");
        mobilerTowerCrane.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneRV");
        mobilerTowerCrane.StateExtexShrink = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLH");
        mobilerTowerCrane.DownUpStat = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLV");
    }
}
