/*
 * Drives a concrete mixer truck through scripted steps that depend on Preferences.Instance.Level.
 * Trigger contacts are the main entry point: reaching a tagged Destination brakes the truck with
 * high rigidbody drag. After a screen blink it schedules a parking or hand-over step through
 * Invoke or a coroutine. Those steps snap the truck to marker transforms, swap which control
 * panels and cameras are active, update the MissionAI briefing text and report progress. The
 * rotate and filled flags are the state these steps share: rotate spins the drum each frame, and
 * filled splits level 4 into a filler visit followed by a parking visit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;
using UnityStandardAssets.Cameras;

public class Mixture : MonoBehaviour {

	public GameObject rotatePart, btnUnlod, fillingParticles, controls,driveControls;
	/// <summary>
	/// While true, Update spins rotatePart; it is set on level 6 at start and at the filler, and
	/// nothing in this class sets it back to false.
	/// </summary>
	bool rotate;
	public GameObject fillingConcrete;
	[Header("Mixture Controlls")]
	public float speed = 10;

	[Header("Park new filling area")]
	public Transform newPosition;

	[Header("Park near filler")]
	public Transform fillerPos;
	public GameObject fillerParticles,newDestination;
	/// <summary>
	/// Level 4 only: stays false until the truck has parked at the filler, so that the next
	/// Destination reached parks it at newPosition instead.
	/// </summary>
	bool filled;
	 bool moveRight = true;
	[Header("Switch to pump")]
	public GameObject pump, level6NewPosition, pumpFillingObject,camFollwPart,pumpControls;
	[Header("Switch to ForkLifter")]
	public GameObject forkLifter,forkLifterContrls,forLifterPosition, mixtureControls,loader,loaderPosition,activForForklifter;
	[Header("Switch to Crane")]
	public GameObject crane, craneFreak,cranControls, cranPosition, placer,activeObjects;


	void Start(){
		if (Preferences.Instance.Level == 9) {
			fillingParticles.SetActive (true);

		} else if (Preferences.Instance.Level == 6) {
			rotate = true;
		}
	}

	void Update () {
		if (rotate == true) {
			// Turns 50 degrees per second about the local x axis, whatever the frame rate.
			rotatePart.transform.Rotate (Vector3.right * 50 * Time.deltaTime);
		}
	}



	public void UnloadMixture(){
		btnUnlod.SetActive (false);
		// Tweens the drum to a fixed local pose over 2 seconds; particles start on completion and
		// the concrete 1.2 seconds later, so filling begins about 3.2 seconds after the press.
		rotatePart.transform.DOLocalRotate (new Vector3 (0,270,40),2).OnComplete (delegate {
			fillingParticles.SetActive(true);
			// The string must match the method name StatrtFillingNow exactly, or Invoke calls
			// nothing.
			Invoke("StatrtFillingNow",1.2f);
		});
	}


	void StatrtFillingNow(){
		fillingConcrete.SetActive (true);
		// The concrete grows to full scale over 20 seconds before progress is reported, so the
		// whole unload takes about 23.2 seconds.
		fillingConcrete.transform.DOScale (1, 20).OnComplete (delegate {
			FindObjectOfType<ProgressBar>().Progress(100);
		});
	}


	/// <summary>
	/// Must be run with StartCoroutine, as OnTriggerEnter does; calling it directly only creates
	/// the iterator. Its waits add up to 1.5 + 5 + 1.5 = 8 seconds, and drag is reset to 0 at the
	/// end to release the brake applied on arrival.
	/// </summary>
	public IEnumerator SwitchToPump(){
		yield return new WaitForSeconds (1.5f);
		transform.position = level6NewPosition.transform.position;
		transform.rotation = level6NewPosition.transform.rotation;
		FindObjectOfType<CameraController> ().Anchor = pumpFillingObject.transform;
		driveControls.SetActive (false);
		fillingParticles.SetActive (true);
		yield return new WaitForSeconds (5);
		FindObjectOfType<GameManager>().BlinkingScreen();
		yield return new WaitForSeconds (1.5f);
		pumpControls.SetActive (true);
		FindObjectOfType<CameraController> ().Anchor = camFollwPart.transform;
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
		FindObjectOfType<MissionAI>().ShowBriefening();
		gameObject.GetComponent<Rigidbody>().drag = 0;
	}

	public IEnumerator SwitchToForkLifter(){
		yield return new WaitForSeconds (2.5f);
		// Control passes from this truck to the forklift; then the first child of each vehicle is
		// swapped and the free-look camera is retargeted.
		forkLifter.GetComponent<RCC_CarControllerV3> ().canControl = true;
		transform.GetComponent<RCC_CarControllerV3> ().canControl = false;
		forkLifterContrls.SetActive (true);
		mixtureControls.SetActive (false);
		activForForklifter.SetActive (true);
		loader.transform.position = loaderPosition.transform.position;
		loader.transform.rotation = loaderPosition.transform.rotation;
		forkLifter.transform.position = forLifterPosition.transform.position;
		forkLifter.transform.rotation = forLifterPosition.transform.rotation;
		forkLifter.transform.GetChild (0).gameObject.SetActive (true);
		transform.gameObject.transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<FreeLookCam>().SetTarget(forkLifter.transform);
	}

	public IEnumerator SwitchToCrane(){
		yield return new WaitForSeconds (2.5f);
		crane.transform.position = cranPosition.transform.position;
		crane.transform.rotation = cranPosition.transform.rotation;
		mixtureControls.SetActive (false);
		craneFreak.SetActive (true);
		cranControls.SetActive (true);
		placer.SetActive (true);
		activeObjects.SetActive (true);
		// Deactivates the whole truck, so its Update and trigger handling stop and the crane takes
		// over.
		transform.gameObject.SetActive (false);
		FindObjectOfType<FreeLookCam>().m_LookAngle = 0;
		FindObjectOfType<FreeLookCam>().GetComponent<ProtectCameraFromWallClip>().closestDistance = 30;
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Destination") {
			Destroy (other.gameObject);
			// Drag 200 effectively halts the vehicle; StopFilling or SwitchToPump later set it
			// back to 0.
			gameObject.GetComponent<Rigidbody> ().drag = 200;
			// Level 4 takes this path twice: the first Destination (filled false) goes to the
			// filler and the second goes to the parking spot. Levels other than 4 and 6 only
			// destroy the marker and brake.
			if (Preferences.Instance.Level == 4 && filled == true) {
				FindObjectOfType<GameManager> ().BlinkingScreen ();
				Invoke ("ParkMixture", 1.5f);
			} else if (Preferences.Instance.Level == 4 && filled == false) {
				FindObjectOfType<GameManager> ().BlinkingScreen ();
				Invoke ("ParkMixtureNearFiller", 1.5f);
			} else if (Preferences.Instance.Level == 6) {
				FindObjectOfType<ProgressBar> ().Progress (100);
				FindObjectOfType<GameManager> ().BlinkingScreen ();
				StartCoroutine (SwitchToPump ());
			}
		} else if (other.gameObject.name == "Door") {
			// Doors are matched by object name; they open on entry and close again in
			// OnTriggerExit.
			other.gameObject.GetComponent<AutomaticDoor> ().OpenDoor ();	
		} else if(other.gameObject.name == "Over"){
			FindObjectOfType<GameManager> ().GameOver ();
		}
	}


	void OnTriggerExit(Collider other){
		if (other.gameObject.name == "Door") {
			other.gameObject.GetComponent<AutomaticDoor> ().CloseNow ();

		} 
	}


	void ParkMixture(){
		controls.SetActive (true);
		BlinkingButton ();
		gameObject.transform.position = newPosition.transform.position;
		gameObject.transform.rotation = newPosition.transform.rotation;
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to fill area";
		FindObjectOfType<MissionAI>().ShowBriefening();
		FindObjectOfType<ProgressBar>().Progress(100);
		}


	void ParkMixtureNearFiller(){
		// Set first so that the next Destination reached takes the ParkMixture branch.
		filled = true;
		gameObject.transform.position = fillerPos.transform.position;
		gameObject.transform.rotation = fillerPos.transform.rotation;
		FindObjectOfType<MissionAI>().txtStory.text = "Your Mixture is filling now. Please wait";
		FindObjectOfType<MissionAI>().ShowBriefening();
		FindObjectOfType<ProgressBar>().Progress(100);
		fillerParticles.SetActive (true);
		rotate = true;
		// The drum fills for 5.5 seconds before StopFilling releases the brake and reveals the
		// next destination.
		Invoke ("StopFilling", 5.5f);
	}


	void StopFilling(){
		gameObject.GetComponent<Rigidbody> ().drag = 0;
		FindObjectOfType<MissionAI>().txtStory.text = "Drive to the construction area";
		FindObjectOfType<MissionAI>().ShowBriefening();
		fillerParticles.SetActive (false);
		// Showing newDestination gives the truck its next target; because filled is now true,
		// reaching a Destination leads to ParkMixture.
		newDestination.SetActive (true);
	}


	/// <summary>
	/// Pulses the unload button: it shrinks to 0.9 over 0.5 seconds, grows back over 0.5 seconds,
	/// then calls itself, giving a one-second cycle with no stop condition in this class.
	/// </summary>
	void BlinkingButton(){
		btnUnlod.transform.DOScale (0.9f, 0.5f).OnComplete (delegate {
			btnUnlod.transform.DOScale(1, 0.5f).OnComplete(delegate{
				BlinkingButton();
			});
		});

	}

}
