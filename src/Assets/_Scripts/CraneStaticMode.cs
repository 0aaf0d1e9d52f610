/*
 * Enumerates two static-mode values, Cam0 and Cam1, with no behavior.
 */
using UnityEngine;

public enum CraneStaticMode {
	Cam0,
	Cam1,
}
