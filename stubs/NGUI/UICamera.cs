// Stand-in for NGUI's UICamera (replacement): the camera of the current UI event, and the press/click events a touch sends.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The camera that handled the last touch or click.</summary>
	public static Camera currentCamera;

	/// <summary>
	/// A press, release and click on go, as a finger on it sends them: OnPress(true), OnPress(false)
	/// and OnClick, each to all of its components. Only an active object with an enabled collider
	/// takes them; currentCamera becomes the camera that draws its layer.
	/// </summary>
	public static void SimulateClick(GameObject go)
	{
		Collider col = go != null ? go.GetComponent<Collider>() : null;
		if (go == null || !go.activeInHierarchy || col == null || !col.enabled)
		{
			Debug.Log("UICamera: " + (go != null ? go.name : "null") + " takes no click (inactive or no enabled collider)");
			return;
		}
		currentCamera = NGUITools.FindCameraForLayer(go.layer);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// What a touch at a screen point falls on, as the event system sees it: cameras from the highest
	/// depth down, each through its culling mask; the first that hits becomes currentCamera (with
	/// nothing hit, the lowest camera). Returns the object hit, or null.
	/// </summary>
	internal static GameObject Touch(Vector2 screenPos)
	{
		Camera[] cameras = Camera.allCameras;
		System.Array.Sort(cameras, (a, b) => b.depth.CompareTo(a.depth));
		foreach (Camera cam in cameras)
		{
			currentCamera = cam;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity, cam.cullingMask))
			{
				return hit.collider.gameObject;
			}
		}
		return null;
	}
}
