/*
 * Component that stores a scene name for a menu entry.
 */
using UnityEngine;

public class MenuNode : MonoBehaviour
{
    public string sceneName;
}
