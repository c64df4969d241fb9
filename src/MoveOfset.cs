/*
 * Scrolls this object's main texture horizontally at scrollSpeed UV units per second of elapsed
 * time.
 */
using UnityEngine;

public class MoveOfset : MonoBehaviour {
	public Renderer rend;
	public float scrollSpeed = 0.5F;

	void Start() {
		rend = GetComponent<Renderer>();
	}

	void Update() {
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
	}
}
