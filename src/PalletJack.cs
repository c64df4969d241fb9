/*
 * Runs a pallet jack that picks up PickAble objects by bumping into them and carries them on a
 * lifter that moves between two heights. It drops them at Thrower or Position triggers. A pickup
 * tweens the load onto objectPos and then raises the lifter; Unload lowers it, and reaching the
 * bottom releases any load still held. The picked, placed and myObject fields track one load at a
 * time. count is shared by both drop paths and by the level 8 marker array. Four Thrower drops
 * lead to SwitchToLift, and six Position drops lead to SwitchToTrailer.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;

public class PalletJack : MonoBehaviour {
	public GameManager GM;
	public GameObject lifter;
	public float moveSpeed = 1;
	public bool picked, placed, moveUp, moveDown;
	public GameObject myObject, fillObject;
	public float lifterHeightMin = -0.73f, lifterHeightMax = 0.5f, heighForRigid = 1.4f;
	public GameObject[] positions;
	/// <summary>
	/// Drops done so far; it also indexes the Thrower's child slots and, on level 8, positions.
	/// </summary>
	int count;
	public Transform objectPos;

	[Header("Switch to Ttailer")]
	public GameObject trailer;
	public  Transform trailerPosition;
	public GameObject activeObjects, hideObjects,trailerBricks, camTarget, goUpButton;

	void Start(){
		if (Preferences.Instance.Level == 3) {
			fillObject.SetActive (true);
		}
	}


	void FixedUpdate(){
		if (moveUp) {
			// Raising stops once local y reaches lifterHeightMax; with the defaults -0.73 to 0.5
			// at speed 1, a full travel takes about 1.23 seconds.
			if (lifter.transform.localPosition.y >= lifterHeightMax) {
				return;
			}
			lifter.transform.Translate (Vector3.up * Time.deltaTime * moveSpeed);
		}
		if (moveDown) {
			// At the bottom, a load that is still held and not yet placed is released: it is
			// unparented and untagged so a later collision cannot pick it up again.
			if (lifter.transform.localPosition.y <= lifterHeightMin) {
				if (myObject != null) {
					if (!placed) {
						myObject.transform.parent = null;
						myObject.tag = "Untagged";
						myObject = null;
						placed = true;
						if (picked) {
							picked = false;
						}
					}
				}
				return;
			}
			lifter.transform.Translate (Vector3.down * Time.deltaTime * moveSpeed);
		}
	}

	public void Unload(){
		moveDown = true;
		moveUp = false;
	}

	public void OnCollisionEnter(Collision other){
		// Only one load at a time: while picked is true, further PickAble collisions are ignored.
		if (other.gameObject.tag == "PickAble") {
			if (!picked) {
				// The jack is braked and its driving disabled for the 1 second the load slides
				// onto objectPos; the completion callback restores drag 0.5 and control, then
				// starts lifting.
				gameObject.GetComponent<Rigidbody> ().drag = 200;
				picked = true;
				gameObject.GetComponent<RCC_CarControllerV3> ().canControl = false;
				myObject = other.gameObject;
				myObject.transform.parent = lifter.transform;
				myObject.GetComponent<BoxCollider>().enabled = false;
				myObject.transform.DORotate (new Vector3 (objectPos.transform.eulerAngles.x,objectPos.transform.eulerAngles.y,objectPos.transform.eulerAngles.z), 1);
				myObject.transform.DOMove (objectPos.transform.position, 1).OnComplete (delegate {
					gameObject.GetComponent<Rigidbody>().drag = 0.5f;
					gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
					moveUp = true;
					moveDown = false;
					placed = false;
				});
				if(Preferences.Instance.Level == 8){
					// On level 8 the drop marker for the current count is shown, so count must
					// stay below positions.Length.
					positions[count].gameObject.SetActive(true);
				}

			}

		} 
	}



	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "Thrower") {
			// A Thrower drop needs a held, unplaced load; the load is parented to the Thrower and
			// tweened onto its child at index count.
			if (myObject != null && picked == true && placed == false) {
				picked = false;
				placed = true;
				myObject.transform.parent = other.transform;
				myObject.GetComponent<BoxCollider> ().enabled = false;
				myObject.transform.DORotate (new Vector3 (other.gameObject.transform.GetChild(count).transform.eulerAngles.x, other.gameObject.transform.GetChild(count).transform.eulerAngles.y, other.gameObject.transform.GetChild(count).transform.eulerAngles.z), 2);
				myObject.transform.DOMove (other.gameObject.transform.GetChild(count).transform.position, 1).OnComplete (delegate {
					// count rises only when the move finishes, so the fourth completed drop
					// schedules SwitchToLift 1.5 seconds later.
					count++;
					if(count >= 4){
						this.GM.BlinkingScreen();
						this.Invoke("SwitchToLift",1.5f);
					}
				});


				// Lowering starts at once and myObject is cleared now, so FixedUpdate's release at
				// the bottom skips this load.
				Unload ();
				myObject = null;
			}

		} else if (other.gameObject.name == "Position" && myObject != null) {
			gameObject.GetComponent<Rigidbody> ().drag = 200;
			if(Preferences.Instance.Level == 8){
				// On level 8 placed loads are kept under hideObjects, which SwitchToTrailer
				// destroys along with its children.
				myObject.transform.parent = hideObjects.transform;
			} else {
				myObject.transform.parent = null;
			}
			myObject.transform.DORotate (other.transform.eulerAngles, 1);
			myObject.transform.DOMove (other.transform.position, 1).OnComplete (delegate {

				Destroy(other.gameObject);
				FindObjectOfType<ProgressBar> ().Progress (100);

				Unload ();
				myObject = null;
				picked = false;
				placed = true;
				gameObject.GetComponent<Rigidbody> ().drag = 0.5f;
			});
			// Unlike the Thrower path, count rises immediately, before the tween ends; the sixth
			// Position drop triggers the trailer switch.
			count++;
			if(count >= 6){
				GM.BlinkingScreen();
				Invoke("SwitchToTrailer",1.5f);
			}
		}
	}


	void SwitchToTrailer(){
		Destroy(hideObjects);
		trailer.SetActive(true);
		trailer.transform.position = trailerPosition.transform.position;
		trailer.transform.rotation = trailerPosition.transform.rotation;
		trailerBricks.SetActive(true);
		trailer.GetComponent<RCC_CarControllerV3>().canControl = true;
		FindObjectOfType<CameraController>().Anchor = trailer.transform;
		FindObjectOfType<MissionAI>().txtStory.text = "Drive to the construction area";
		FindObjectOfType<MissionAI>().ShowBriefening();
		activeObjects.SetActive(true);
		// Destroy takes effect after this frame's update, so every line above runs first.
		Destroy(gameObject);
	}

	void SwitchToLift(){
		FindObjectOfType<CameraController>().Anchor = camTarget.transform;
		// The jack loses control and the camera moves to camTarget while goUpButton is shown for
		// the player to press.
		gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
		goUpButton.SetActive(true);
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to go up";
		FindObjectOfType<MissionAI>().ShowBriefening();
	}



}
