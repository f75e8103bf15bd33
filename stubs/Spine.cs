// Stand-in for the Spine runtime (skeleton animation renderer), not Spine: the components keep the
// skin and skeleton data they are given, and Reset logs what would now be drawn.
using UnityEngine;

public class SkeletonDataAsset : Object { }

public class SkeletonRenderer : MonoBehaviour
{
    public string initialSkinName;
    public SkeletonDataAsset skeletonDataAsset;

    public void Reset() => Debug.Log(name + ": skin " + initialSkinName + " of " + skeletonDataAsset?.name);
}

public class SkeletonAnimation : SkeletonRenderer { }

public class SkeletonAnimator : SkeletonRenderer { }
