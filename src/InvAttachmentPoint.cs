using UnityEngine;

/// <summary>
/// This script remembers what object was instantiated and makes sure all changes propagate to it.
/// It's an extremely simple mechanism, but gets the job done.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
    public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

    GameObject mPrefab;
    GameObject mChild;

    /// <summary>
    /// If the prefab doesn't match, delete the child object and instantiate from the prefab.
    /// </summary>

    public GameObject Attach(GameObject prefab)
    {
        // Passing the same prefab again keeps the current child. Passing null removes the child
        // without creating a new one.
        if (mPrefab != prefab)
        {
            mPrefab = prefab;
            if (mChild != null) Destroy(mChild);

            if (mPrefab != null)
            {
                Transform pointTrans = transform;
                mChild = Instantiate(mPrefab, pointTrans.position, pointTrans.rotation) as GameObject;
                Transform t = mChild.transform;
                t.parent = pointTrans;
                // Local values are reset after parenting so the child sits exactly on this point,
                // unrotated and at unit scale.
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }
        }
        return mChild;
    }
}
