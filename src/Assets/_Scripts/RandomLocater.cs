/*
 * Randomizes the crate layout once at start. The integer overload of Random.Range excludes the
 * maximum, so the source gets x from -5 to 4 at z 7, and the destination gets x from -4 to 3 and z
 * from -8 to 4. The crate is then dropped 3 units above the source.
 */
using System;
using UnityEngine;

public class RandomLocater : MonoBehaviour {
	
	public Transform Crate;
	
	public Transform CrateSource;
	public Transform CrateDestination;
	

	private void Start() {
		// The y coordinate is kept, so only the horizontal placement changes.
		CrateSource.position = new Vector3(UnityEngine.Random.Range(-5, 5), CrateSource.position.y, 7);
		CrateDestination.position = new Vector3(UnityEngine.Random.Range(-4, 4), CrateDestination.position.y, UnityEngine.Random.Range(-8, 5));
		Crate.position = CrateSource.position + ( Vector3.up * 3);
	}


	
	private void Update() {
	}
	


}
