/*
 * Chase camera that trails the target's root rigidbody. FixedUpdate smooths its horizontal
 * velocity. LateUpdate places the camera behind that heading, pulls it in where a raycast hits
 * geometry, offsets it back and up, and aims it at the target. Faster motion widens the field of
 * view and shortens the trailing distance.
 */
using UnityEngine;

public class CameraControllerFollow : MonoBehaviour {
	
	public Transform Target;
	public float Height;
	public float PositionDamping;
	public float VelocityDamping;
	public float Distance;

	private Transform mSelfTransform;
	
	public LayerMask ignoreLayers = -1;
	
	private Vector3 prevVelocity = Vector3.zero;
	private Vector3 currentVelocity = Vector3.zero;
	private RaycastHit hit = new RaycastHit();
	private LayerMask raycastLayers = -1;
	
	// Use this for initialization
	void Start () {
		mSelfTransform = transform;
		
		raycastLayers = ~ignoreLayers;
	}
	
	void FixedUpdate () {
		
		currentVelocity = Vector3.Lerp(prevVelocity, Target.root.rigidbody.velocity, VelocityDamping * Time.deltaTime);
		currentVelocity.y = 0f;
		
		prevVelocity = currentVelocity;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		// Below this smoothed speed there is no usable heading to normalize, so the camera keeps
		// its last pose.
		if (currentVelocity.sqrMagnitude < 0.0001)
		{
			return;
		}
		
		// A speed of 35 gives z = 0.5, a field of view of 63.5 and a trailing distance of 7.0.
		float z = Mathf.Clamp01 (Target.root.rigidbody.velocity.magnitude / 70.0f);
		GetComponent<Camera>().fieldOfView = Mathf.Lerp (55, 72, z);
		
		float distance = Mathf.Lerp (7.5f, 6.5f, z);
		
		currentVelocity = currentVelocity.normalized;
		
		Vector3 targetPosition = Target.position;
		Vector3 wantedPosition = targetPosition - (currentVelocity) * distance;
		wantedPosition.y = targetPosition.y;
		Vector3 direction = wantedPosition - targetPosition;
		
		if (Physics.Raycast(targetPosition, direction, out hit, distance, raycastLayers))
		{
			wantedPosition = hit.point;
		}
		
		mSelfTransform.position = wantedPosition;
		mSelfTransform.Translate(Vector3.back * Distance);
		mSelfTransform.Translate(Vector3.up * Height);
	
		mSelfTransform.LookAt(targetPosition);
	}
}
