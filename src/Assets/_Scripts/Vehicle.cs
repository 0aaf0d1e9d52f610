/*
 * Builds a drivable car from touch controls and wheel colliders. Start must receive the rigidbody
 * first, because Update reads the speed from it. Update refreshes the speed and the control states
 * each frame. FixedUpdate converts the throttle, gear and steering into torques and a steer angle
 * for every wheel. All callbacks do nothing while Enabled is false.
 */
using System;
using UnityEngine;

[Serializable]
public class Vehicle {

	public Gear Gear;
	public Motor Motor;
	public Pedal PedalBrake;
	public Pedal PedalGas;
	public SteeringWheel SteeringWheel;
	public Wheel[] Wheels;

	public float SteerRatio;
	public float Speed { get; private set; }

	public bool Enabled = false;
	
	private Rigidbody mRigidBody;
	private float wheelAngle;
	private Vector3 mSpeedVector;



	public void Start(Rigidbody rigidBody) {
		this.mRigidBody = rigidBody;

		this.Gear.Start();
		this.PedalGas.Start();
		this.PedalBrake.Start();
		this.SteeringWheel.Start();

		foreach ( var wheel in Wheels ) {
			wheel.Start();
		}
	}

	public void FixedUpdate() {
		
		if ( !this.Enabled ) { return; }
		
		// The on-screen wheel angle is scaled down or up to the collider steer angle by
		// SteerRatio.
		wheelAngle = SteeringWheel.Angle * SteerRatio;
		
		float motorTorque = 0;
		
		// At a speed of 20 or more, motor torque drops to zero, while braking still applies.
		if ( Speed < 20 ) {
			motorTorque = Motor.MaximumTorque * PedalGas.Throttle * Gear.Direction;
		}
		
		foreach ( var wheel in Wheels ) {
			wheel.FixedUpdate(motorTorque, Motor.MaximumBrakeTorque * PedalBrake.Throttle, wheelAngle);
		}
	}

	public void Update() {
		
		if ( !this.Enabled ) { return; }
		
		this.mSpeedVector = this.mRigidBody.velocity;
		this.Speed = mSpeedVector.magnitude;

		// Passing Speed lets the gear toggle only when the car is nearly stopped.
		Gear.Update(Speed);
		PedalBrake.Update();
		PedalGas.Update();
		SteeringWheel.Update();
		
		// Every wheel's mesh spins by the first wheel's rate, so Wheels must not be empty.
		var rotationAngle = Wheels[0].RotationAnglePerFrame;
		foreach ( var wheel in Wheels ) {
			wheel.Update(rotationAngle);
		}
	}
	
	public void LateUpdate() {
		if ( !this.Enabled ) { return; }
	}

	public void OnGUI() {
		if ( !this.Enabled ) { return; }
		
		Gear.OnGUI();
		PedalBrake.OnGUI();
		PedalGas.OnGUI();
		SteeringWheel.OnGUI();
	}
}
