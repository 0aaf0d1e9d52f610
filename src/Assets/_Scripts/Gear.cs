/*
 * Implements a forward/reverse toggle button drawn with two textures. Update flips the state when
 * a touch begins inside Rectangle, but only while the given velocity is under 0.1, so the gear
 * cannot change while moving. Vehicle multiplies motor torque by Direction, which makes reverse
 * negative torque. Rectangle must be set before Update and OnGUI.
 */
using System;
using UnityEngine;

public enum GearState {
	Forward,
	Back,
}


[Serializable]
public class Gear {
	
	public Texture2D TextureForward;
	public Texture2D TextureBack;

	public Gear() { }
	
	

	public Rect Rectangle { get; set; }
	/// <summary>
	/// Plus or minus one, used directly as the sign of the motor torque.
	/// </summary>
	public float Direction { get { return State == GearState.Forward ? 1.0f : -1.0f; } }
	public GearState State { get; private set; }
	
	

	public void Start() {
		this.State = GearState.Forward;
	}
	
	public void Update(float velocity) {
		if ( InputManager.OTouchCount > 0) {
			foreach ( var oTouch in InputManager.OTouches ) {
				// Checked per touch, so several new touches inside Rectangle in the same frame
				// toggle the state several times.
				if (velocity < .1f) {
					if ( oTouch.Touch.phase == TouchPhase.Began ) {
						if ( Rectangle.Contains(oTouch.GUIPosition) ) {
							switchState();
						}
					}
				}
			}
		}
	}
	
	public void OnGUI() {
		if ( State == GearState.Forward ) {
			GUI.DrawTexture(Rectangle, TextureForward);
		} else if ( State == GearState.Back ) {
			GUI.DrawTexture(Rectangle, TextureBack);
		}
	}
	
	
	
	#region | Mechanics
	private void switchState() {
		if( State == GearState.Back ) {
			State = GearState.Forward;
		} else {
			State = GearState.Back;
		}
	}

	#endregion | Mechanics

}
