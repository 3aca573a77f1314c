/*
 * Draws a line from where a drag began to the object's current position while dragging, using a
 * LineRenderer cloned from a prefab and parented to this object.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour
{
	public LineRenderer lineRendererPrefab;

	private LineRenderer lineRenderer;

	private void Start()
	{
		lineRenderer = Instantiate(lineRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		lineRenderer.transform.parent = transform;
		lineRenderer.enabled = false;
	}

	private void OnDragBegin()
	{
		lineRenderer.enabled = true;
		// Both ends start at the drag origin; Update moves only end 1, so end 0 stays anchored.
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, transform.position);
		lineRenderer.SetWidth(0.01f, transform.localScale.x);
	}

	private void OnDragEnd()
	{
		lineRenderer.enabled = false;
	}

	private void Update()
	{
		if (lineRenderer.enabled)
		{
			lineRenderer.SetPosition(1, transform.position);
		}
	}
}
