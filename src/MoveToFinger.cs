/*
 * Moves this object to the world point under each finger press, subscribing to FingerGestures only
 * while enabled and keeping its current distance from the main camera as depth.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour {

	void OnEnable() {
		FingerGestures.OnFingerDown += OnFingerDown;		
	}
	
	void OnDisable() {
		FingerGestures.OnFingerDown -= OnFingerDown;		
	}
	
	void OnFingerDown( int fingerIndex, Vector2 fingerPos ) {
        transform.position = GetWorldPos( fingerPos );
    }
	
	Vector3 GetWorldPos( Vector2 screenPos ) {
        Camera cam = Camera.main;
        return cam.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, Mathf.Abs( transform.position.z - cam.transform.position.z ) ) );
    }
}
