/*
 * Shifts this object's x from its start position by the camera's x times ratio. A ratio of 0 keeps
 * it fixed, and 1 moves it as far as the camera.
 */
using UnityEngine;

namespace Dalvavex
{
public class LEMPlanController : MonoBehaviour {
	public float ratio;
	private float startXposition;

	void Awake () {
		startXposition = transform.position.x;
	}

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(startXposition + CameraController.CameraPosition.x * ratio, transform.position.y, transform.position.z);
	}

}
}
