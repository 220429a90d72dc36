/*
 * Shades a cylinder panel by depth and orders its draw queue; it reruns whenever FlexibleCylinder
 * broadcasts ObjectMoved.
 */
using System.Collections.Generic;
using UnityEngine;

public class CylinderPanelLayering : MonoBehaviour 
{
	public List<GameObject> childrenList;

	// Use this for initialization
	void Start ()
	{
		ObjectMoved ();
	}

	public void ObjectMoved()
	{
		// Brightness falls as z grows: z = 90 gives 26 × 0.0192307 ≈ 0.5, and z = 116 gives 0.
		float angle = -((transform.position.z - 116) * 0.0192307f);

		// Nearer panels, with smaller z, get higher queues and so draw later. For z = 90 the
		// result is 10060: the panel uses 10059, and its children use 10060, 10061 and so on, in
		// list order, so they draw over it.
		int renderOrder = Mathf.RoundToInt(150f - transform.position.z + 10000f);

		GetComponent<Renderer> ().material.color = new Color(angle, angle, angle, 1f);
		GetComponent<Renderer> ().material.renderQueue = renderOrder - 1;

		for (int x = 0; x < childrenList.Count; x++) {
			childrenList [x].GetComponent<Renderer> ().material.renderQueue = renderOrder + x;
		}
	}
}
