/*
 * Pairs a WheelCollider with its visible Transform. FixedUpdate applies torques and steering only
 * according to the driving and steering flags. Update spins the mesh and, for steering wheels,
 * turns it to the collider's angle.
 */
using System;
using UnityEngine;

[Serializable]
public class Wheel {
	
	public Transform Transform;
	public WheelCollider Collider;
	
	public bool IsDrivingWheel;
	public bool IsSteeringWheel;

	/// <summary>
	/// rpm times 360 degrees over 60 seconds gives 6 degrees per second per rpm; 100 rpm over a
	/// 0.02-second frame is 12 degrees.
	/// </summary>
	public float RotationAnglePerFrame { get { return Collider.rpm * 6.0f * Time.deltaTime; } }
	
	public void Start() {
	}
	
	public void FixedUpdate(float motorTorque, float brakeTorque, float steerAngle) {
		if ( IsSteeringWheel ) {
			Collider.steerAngle = steerAngle;
		}
		
		if ( IsDrivingWheel ) {
			Collider.motorTorque = motorTorque;
			Collider.brakeTorque = brakeTorque;
		}
	}
	
	public void Update(float rotationAnglePerFrame) {
		
		Transform.Rotate(rotationAnglePerFrame, 0, 0);
		
		if ( IsSteeringWheel ) {
			var localAngles = Transform.localEulerAngles;
			// Keeps the spin on x while setting the local y from the collider's steer angle minus
			// the current z.
			Transform.localEulerAngles = new Vector3( localAngles.x, Collider.steerAngle - localAngles.z, localAngles.z );
		} 
		
	}

}
