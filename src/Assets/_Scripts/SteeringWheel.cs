/*
 * Turns a touch dragged around a pivot into a steering angle in degrees, limited to plus or minus
 * MaximumAngle. A touch beginning inside Rectangle enters Steering and locks onto that finger. The
 * angle then follows the finger's direction from the pivot until that finger lifts. In
 * Normalizing, the angle eases back toward zero. OnGUI draws the texture rotated by Angle, and
 * Vehicle reads Angle each physics step.
 */
using System;
using UnityEngine;

public enum GUISteeringWheelState {
	Steering,
	Normalizing,
}

[Serializable]
public class SteeringWheel {
	
	public Texture2D Texture;
	public float MaximumAngle;
	
	private GUISteeringWheelState mState = GUISteeringWheelState.Normalizing;
	
	/// <summary>
	/// Captured once in Start, so Rectangle must be set before Start, and moving it later leaves
	/// the pivot stale.
	/// </summary>
	private Vector2 mPivot;
	private float mInputAngle;
	/// <summary>
	/// Identifies the one touch that currently drives the wheel.
	/// </summary>
	private int fingerId;
	
	public SteeringWheel() {}
	
	

	public float Angle { get; private set; }
	public Rect Rectangle { get; set; }
	
	

	public void Start() {
		this.mPivot = Rectangle.center;
	}

	public void Update() {
		
		if ( InputManager.OTouchCount == 0 ) {
			mState = GUISteeringWheelState.Normalizing;
		} 
		
		
		
		// return to center if normalizing
		if ( mState == GUISteeringWheelState.Normalizing ) {
			if ( Angle != 0 ) {
				// The angle shrinks by 90% of its value per second, scaled by frame time; for
				// example, 30 with a delta time of 0.02 becomes 29.46.
				Angle += ( -Angle * .9f ) * Time.deltaTime;
				// Snaps to exactly zero, because the proportional decay alone would never reach
				// it.
				if ( Mathf.Abs(Angle) < 1f ) {
					Angle = 0f;
				}
			}
			
			if ( InputManager.OTouchCount == 0 ) {
				return;
			}
			
			// search for touch to drive
			foreach ( var oTouch in InputManager.OTouches ) {
				if ( oTouch.Touch.phase == TouchPhase.Began ) {
					if ( Rectangle.Contains(oTouch.GUIPosition) ) {
						mState = GUISteeringWheelState.Steering;
						this.fingerId = oTouch.Touch.fingerId;
					}
				}
			}
		}
		
		// drive if touching
		else if ( mState == GUISteeringWheelState.Steering ) {
			
			foreach ( var oTouch in InputManager.OTouches ) {
				// finger moved
				if ( oTouch.Touch.fingerId == fingerId && ( oTouch.Touch.phase == TouchPhase.Moved || oTouch.Touch.phase == TouchPhase.Stationary ) ) {
					
					var deltaVector  = oTouch.GUIPosition - mPivot;
					// GUI y grows downward, so it is flipped to make above the pivot positive.
					deltaVector.y = -deltaVector.y;
					// A touch exactly on the pivot has no direction and would divide by zero.
					if ( deltaVector.magnitude == 0f ) {
						continue;
					}
					
					// The sine of the elevation, minus 90, maps straight up to 0 and level to -90;
					// for example, a touch level to the right gives asin(0) - 90 = -90.
					Angle = Mathf.Asin(deltaVector.y * ( 1f / deltaVector.magnitude )) * Mathf.Rad2Deg - 90f;
					
					// Mirrors the right half to positive angles, so level right becomes +90 and
					// level left stays -90 before the clamp.
					if ( deltaVector.x > 0 ) {
						Angle = -Angle;
					}
					
					if ( Angle > MaximumAngle ) {
						Angle = MaximumAngle;
					}
					
					if ( Angle < -MaximumAngle ) {
						Angle = -MaximumAngle;
					}
					
				} else if ( oTouch.Touch.fingerId == fingerId && ( oTouch.Touch.phase == TouchPhase.Canceled || oTouch.Touch.phase == TouchPhase.Ended ) ) {		
					mState = GUISteeringWheelState.Normalizing;
				}
			}
		}
		
		
	}
	
	public void OnGUI() {
		var matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(Angle, mPivot);
		GUI.DrawTexture(Rectangle, Texture);
		// Restoring the matrix keeps the rotation from affecting the other GUI elements drawn
		// later.
		GUI.matrix = matrixBackup;
	}
	
	

	private void adjustDegree(float ignoredDegree) {
		if ( Mathf.Abs(Angle) < ignoredDegree ) {
			Angle = 0.0f;
		}
	}

}
