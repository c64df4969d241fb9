/*
 * Draws a path through this object's child transforms in the editor, rebuilding the list from the
 * hierarchy on every gizmo pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoints : MonoBehaviour
{

	public Color rayColor = Color.red;
	public List<Transform> paht_objs = new List<Transform>();
	Transform[] thaArray;

	void OnDrawGizmos()
	{
		Gizmos.color = rayColor;

		thaArray = GetComponentsInChildren<Transform>();
		paht_objs.Clear();

		foreach (Transform path_obj in thaArray)
		{
			if (path_obj != transform)
			{
				paht_objs.Add(path_obj);
			}
		}

		for (int i = 0; i < paht_objs.Count; i++)
		{
			Vector3 position = paht_objs[i].position;
			// The first point gets no sphere, because spheres are drawn only together with a line
			// from the previous point.
			if (i > 0)
			{
				Vector3 previous = paht_objs[i - 1].position;
				Gizmos.DrawLine(previous, position);
				Gizmos.DrawWireSphere(position, 0.3f);

			}
		}
	}

}
