/*
 * Points the arrow at the crate until the hook is in Snap and holds an object, then at the drop
 * point, and switches the arrow's color to match.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {
	
	public GameObject Hook;
	public Transform Crate;
	public Transform DropPoint;
	public Renderer ArrowRenderer;

	public Color Color1;
	public Color Color2;
	
	private HookController mHookController;
	private Transform mTransform;
	
	// Use this for initialization
	void Start () {
        mHookController = Hook.GetComponent<HookController>();
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // Both checks are needed because the hook's Start sets Snap while SnappedObject can still
        // be null.
        if (mHookController.State == HookState.Snap
            && mHookController.SnappedObject != null)
        {
            mTransform.LookAt(DropPoint);
            ArrowRenderer.material.color = Color2;
        }
        else
        {
            mTransform.LookAt(Crate);
            ArrowRenderer.material.color = Color1;
        }
	}
}
