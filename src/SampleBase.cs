/*
 * Base for sample screens: Awake caches the SampleUI that RequireComponent puts on the same
 * object, and Start writes the subclass's help text into it, so overrides must call these base
 * methods before using UI.
 */
using UnityEngine;

[RequireComponent(typeof(SampleUI))]
public class SampleBase : MonoBehaviour
{
    private SampleUI ui;

    public SampleUI UI
    {
        get { return ui; }
    }

    protected virtual void Awake()
    {
        ui = GetComponent<SampleUI>();
    }

    protected virtual void Start()
    {
        ui.helpText = GetHelpText();
    }

    /// <summary>
    /// Returns help text for current screen.
    /// </summary>
    protected virtual string GetHelpText()
    {
        return string.Empty;
    }

    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // Distance along the ray to the z = 0 plane: origin z -10 with direction z 0.5 gives 20.
        float a = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(a);
    }

    public static GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hitInfo;
        // Returns the object of the nearest collider hit, or null when nothing is hit.
        if (Physics.Raycast(ray, out hitInfo)) return hitInfo.collider.gameObject;
        return null;
    }
}
