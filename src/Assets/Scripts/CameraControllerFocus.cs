/*
 * Turns the camera toward Target every frame and leaves its position alone.
 */
using UnityEngine;

public class CameraControllerFocus : MonoBehaviour {
	
	public Transform Target;
	public float Height = 2.0f;
	public float Distance = 6.0f;
	public float AngularSpeed = 30.0f;
	
	public LayerMask ignoreLayers = -1;
	
	private Transform mSelfTransform;
	private Vector3 positionOffset;
	private RaycastHit hit = new RaycastHit();
	private LayerMask raycastLayers = -1;
	
	// Use this for initialization
	void Start () {
		mSelfTransform = transform;
		
		// Inverting the ignore mask gives the layers a raycast should hit; with the default -1
		// (all layers) the result is 0.
		raycastLayers = ~ignoreLayers;
	}

    // Update is called once per frame
    void Update()
    {
		mSelfTransform.LookAt(Target);
    }
	
	
    /// <summary>
    /// Clamps pitch to just inside ±90 degrees and wraps yaw back by whole turns into -360..360; a
    /// yaw of 725 becomes 5.
    /// </summary>
    private void adjustDegrees()
    {
        if (mRotationX > 90.0f)
        {
            mRotationX = 90.0f - 0.001f;
        }
        else if (mRotationX < -90.0f)
        {
            mRotationX = -90.0f + 0.001f;
        }
        while (mRotationY > 360.0f)
        {
            mRotationY = mRotationY - 360.0f;
        }
        while (mRotationY < -360.0f)
        {
            mRotationY = mRotationY + 360.0f;
        }
    }
    private float mRotationY;
    private float mRotationX;
}
