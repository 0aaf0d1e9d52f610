/*
 * Two hook states, Snap and Release, held as plain enum values.
 */
using UnityEngine;

public enum HookState {
	Snap,
	Release,
}
