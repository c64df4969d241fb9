/*
 * Operates a mobile tower crane by polling four public direction states each physics step; 1 and
 * -1 mean move, and any other value means idle. The body slews, the boom tilts, two extension
 * parts slide and the rope scales, each between fixed limits. Audio is enabled only while some
 * state is 1 or -1. The hook is pinned to followPoint every step, and setting stop freezes all of
 * it.
 */
using UnityEngine;
using com.ootii.Cameras;

public class MobileTowerCrane : MonoBehaviour
{
    [Header("Basic Mobile Tower Crane Controlls")]
    public Transform body;
    public Transform lBow;
    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public int StateBody;
    public int StateLBow;
    public int StateExtexShrink;
    public int DownUpStat;
    public AudioSource audioSource;
	public GameObject operatingControls;
	public GameObject extendPart1, extendPart2;
	public GameObject rope, hook;
	public Transform followPoint;
	public bool stop;

	[Header("Basic Mobile Tower Crane Controlls")]
	float angle;
	/// <summary>
	/// Current rope length as the rope's local y scale; it starts at the lower limit 0.005611429
	/// and is kept between that and 0.01652665.
	/// </summary>
	float yAxis = 0.005611429f;

	void Start(){
		if (Preferences.Instance.Level == 5) {
			// On level 5 the operating panel starts hidden; every other level shows it at once.
			operatingControls.SetActive (false);
		} else {
			operatingControls.SetActive (true);
		}
	}  


	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "Destroyer") {
			FindObjectOfType<GameManager> ().GameOver ();
		} else if(other.gameObject.name == "Over"){
			FindObjectOfType<GameManager> ().GameOver ();
		}
	}


    void FixedUpdate()
    {
		if (!stop) {
			hook.transform.position = followPoint.transform.position;
			hook.transform.rotation = followPoint.transform.rotation;

			// Keeps only the rope's world yaw and zeroes its pitch and roll.
			rope.transform.rotation = Quaternion.Euler (0, rope.transform.rotation.eulerAngles.y, 0);
			// Basic Mobile Crane Controll
			if (StateBody == 1 || StateBody == -1 || StateLBow == 1 || StateLBow == -1 || StateExtexShrink == 1 || StateExtexShrink == -1 || DownUpStat == 1 || DownUpStat == -1) {
				audioSource.enabled = true;
			} else {
				audioSource.enabled = false;
			}
			switch (StateBody) {
			case 1:
				angle = body.transform.localEulerAngles.y;
				// localEulerAngles reports 0 to 360, so values past 180 are mapped to negative
				// ones: 350 becomes -10, which lets a range like -90 to 90 be compared directly.
				angle = angle > 180 ? angle - 360 : angle;
				if (angle < maxBody) {
					// 0.4 degrees per fixed step; the check comes before the step, so the angle
					// can pass maxBody by up to 0.4.
					body.localEulerAngles += new Vector3 (0, 0.4f, 0);
				}

				break;
			case -1:
				angle = body.transform.localEulerAngles.y;
				angle = angle > 180 ? angle - 360 : angle;
				if (angle > minBody) {
					body.localEulerAngles -= new Vector3 (0, 0.4f, 0);
				}
				break;
			}
			switch (StateLBow) {
			case 1:
				angle = lBow.transform.localEulerAngles.z;
				angle = angle > 180 ? angle - 360 : angle;
				if (angle < maxLBow) {
					lBow.localEulerAngles += new Vector3 (0, 0, 0.3f);
				}
				break;
			case -1:
				angle = lBow.transform.localEulerAngles.z;
				angle = angle > 180 ? angle - 360 : angle;
				if (angle > minLBow) {
					lBow.localEulerAngles -= new Vector3 (0, 0, 0.3f);
				}
				break;
			}
				

			switch (StateExtexShrink) {
			case 1:
				// Extension is bounded by extendPart1's local x staying between -0.08088288 and 0;
				// both parts move together at one unit per second.
				if (extendPart1.transform.localPosition.x < 0.0f) {
					extendPart1.transform.Translate (Vector3.back * Time.deltaTime);
					extendPart2.transform.Translate (Vector3.back * Time.deltaTime);
				}

				break;
			case -1:
				if (extendPart1.transform.localPosition.x > -0.08088288f) {
					extendPart2.transform.Translate (Vector3.forward * Time.deltaTime);
					extendPart1.transform.Translate (Vector3.forward * Time.deltaTime);
				}

				break;
			}

			if (DownUpStat == 1) {
				// The return ends FixedUpdate for this step, which skips nothing because rope
				// handling is the last work done.
				if (yAxis <= 0.005611429f)
					return;
				// 0.0001 per fixed step: a full run between the limits takes about 110 steps,
				// roughly 2.2 seconds at a 0.02 s fixed step.
				yAxis -= 0.0001f;
				// Mathf.Abs(0f - yAxis) is just yAxis's magnitude, which stays positive inside
				// these limits.
				float newLength = Mathf.Abs (0f - yAxis);
				rope.transform.localScale = new Vector3 (rope.transform.localScale.x, newLength, rope.transform.localScale.z);
			}

			if (DownUpStat == -1) {
				if (yAxis >= 0.01652665f)
					return;
				yAxis += 0.0001f;
				float newLength = Mathf.Abs (0f - yAxis);
				rope.transform.localScale = new Vector3 (rope.transform.localScale.x, newLength, rope.transform.localScale.z);
			}
		}
    }



}
