/*
 * Holds the torque limits that Vehicle scales by pedal throttle and gear direction.
 */
using System;
using UnityEngine;

[Serializable]
public class Motor {

	public float MaximumTorque;
	public float MaximumBrakeTorque;
	
	public Motor() {}

}
