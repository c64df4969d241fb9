/*
 * Removes this object when it hits Destroyer on level 3, and reports full progress when it enters
 * Final on level 10.
 */
using UnityEngine;

public class PickObjects : MonoBehaviour {
	
	void OnCollisionEnter(Collision other){
		if (other.gameObject.name == "Destroyer" && Preferences.Instance.Level == 3) {
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "Final" && Preferences.Instance.Level == 10) {
			FindObjectOfType<ProgressBar> ().Progress (100);
		}

	}


}
