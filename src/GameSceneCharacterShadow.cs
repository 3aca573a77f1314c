/*
 * Keeps a shadow following a root transform on x and z at a fixed local offset. It holds its own
 * height and scales itself down as the root moves away vertically. The offset is captured in
 * Start, and updates run only when a root is assigned.
 */
using UnityEngine;

[AddComponentMenu("Game/Common/Scene Character Shadow")]
public class GameSceneCharacterShadow : MonoBehaviour {

  public Transform followingRootTrans;
  public float tiptoeHeight = -0.24f;

  Vector3 mShadowOffsetPos;
  bool mIsTiptoe = false;

  void Start()
  {
      if (followingRootTrans != null)
      {
          mShadowOffsetPos = (transform.localPosition - followingRootTrans.localPosition);
          UpdateManager.AddCoroutine(this, 200, CoroutineUpdate);
      }
  }

  void CoroutineUpdate(float delta)
  {
      Vector3 nextPos = followingRootTrans.localPosition + mShadowOffsetPos;
      if (nextPos.y != transform.localPosition.y)
      {
          float oldDistance = transform.localPosition.y - followingRootTrans.localPosition.y;
          // Scale is the starting vertical gap over the current one: an offset y of -1 and a gap
          // of -2 after the root rises give scale 0.5.
          transform.localScale = Vector3.one * Mathf.Abs(mShadowOffsetPos.y / oldDistance);
          nextPos.y = transform.localPosition.y;
      }
      transform.localPosition = nextPos;
  }

  public bool IsTiptoe
  {
      set
      {
          if (mIsTiptoe == value)
          {
              return;
          }
          mIsTiptoe = value;

          Vector3 nextPos = transform.localPosition;
          if (mIsTiptoe)
          {
              nextPos.y += tiptoeHeight;
              // Moving both the position and the stored offset gives scale 1 at the new tiptoe
              // baseline.
              mShadowOffsetPos.y += tiptoeHeight;
          }
          else
          {
              nextPos.y -= tiptoeHeight;
              mShadowOffsetPos.y -= tiptoeHeight;
          }
          transform.localPosition = nextPos;
      }
  }
}
