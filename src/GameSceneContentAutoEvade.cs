/*
 * Shifts a root transform by an offset in viewport units, measured from the root's starting screen
 * position. The EvadedRootTrans setter records the origin world position, its camera and its
 * viewport point. Start runs that setter and then registers CoroutineUpdate, which recomputes the
 * world position only when evadedOffset differs from the last value applied. Each axis either
 * follows the offset or keeps its current world coordinate.
 */
using UnityEngine;

[AddComponentMenu("Game/Common/Scene Content Auto-Evade")]
public class GameSceneContentAutoEvade : MonoBehaviour {

    public int updateOrder;

    public Transform evadedRootTrans;
    public bool evadedHorizontally;
    public bool evadedVertically;
    public Vector2 evadedOffset = Vector2.zero;

    Vector3 mEvadedRootOriginPos;
    Vector3 mEvadedRootOriginViewportPoint;
    Camera mEvadedRootInCamera;
    Vector2 mLastOffset = Vector2.zero;

    MainController mMainController;

    private float evadedRootPosZ;

    void Start()
    {
        mMainController = MainController.SharedController;

        // Going through the setter captures the origin position and viewport point. A root set in
        // the inspector has not been through it yet.
        if (evadedRootTrans == null)
        {
            EvadedRootTrans = transform;
        }
        else if (mEvadedRootInCamera == null)
        {
            EvadedRootTrans = evadedRootTrans;
        }
        UpdateManager.AddCoroutine(this, updateOrder, CoroutineUpdate);
    }

    public Transform EvadedRootTrans
    {
        set
        {
            evadedRootTrans = value;
            if (evadedRootTrans != null)
            {
                mEvadedRootOriginPos = evadedRootTrans.position;
                mEvadedRootInCamera = NGUITools.FindCameraForLayer(evadedRootTrans.gameObject.layer);
                mEvadedRootOriginViewportPoint = mEvadedRootInCamera.WorldToViewportPoint(mEvadedRootOriginPos);
            }
        }
    }

    void CoroutineUpdate(float delta)
    {
        if (evadedRootTrans == null)
        {
            return;
        }

        if (evadedOffset == mLastOffset)
        {
            return;
        }

        // The offset is added to the origin viewport point and mapped back to world space at the
        // origin depth, so an x offset of 0.1 places the root a tenth of the viewport right of
        // where it started.
        Vector3 nextEvadedRootViewportPoint = mEvadedRootOriginViewportPoint + ((Vector3)evadedOffset);
        Vector3 nextEvadedRootPos = mMainController.GetWorldPosFromViewport(nextEvadedRootViewportPoint, mEvadedRootOriginPos.z);

        if (evadedHorizontally)
        {
            if (evadedOffset.x == 0f)
            {
                // A zero offset snaps the axis back to its exact recorded origin.
                nextEvadedRootPos.x = mEvadedRootOriginPos.x;
            }
        }
        else
        {
            // Axes that do not evade keep whatever world position the root has now.
            nextEvadedRootPos.x = evadedRootTrans.position.x;
        }


        if (evadedVertically)
        {
            if (evadedOffset.y == 0f)
            {
                nextEvadedRootPos.y = mEvadedRootOriginPos.y;
            }
        }
        else
        {
            nextEvadedRootPos.y = evadedRootTrans.position.y;
        }

        evadedRootTrans.position = nextEvadedRootPos;
        
        // mLastOffset starts at zero, so the root is not moved until the offset first becomes
        // non-zero.
        mLastOffset = evadedOffset;
    }

}
