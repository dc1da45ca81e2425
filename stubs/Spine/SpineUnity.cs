// Stand-in for spine-unity components (namespace Spine.Unity): SkeletonRenderer / SkeletonAnimation /
// SkeletonGraphic hold their data in the serialized field skeletonDataAsset, build skeleton and state lazily,
// start the serialized starting animation, and advance the state every Update by Time.deltaTime.
using System;
using UnityEngine;

namespace Spine.Unity
{
    // Asset holding the shared, read-only SkeletonData (a UnityEngine.Object, as in spine-unity where it is a
    // ScriptableObject, so Instantiate keeps the reference in clones).
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonData skeletonData;
        public SkeletonDataAsset(SkeletonData skeletonData) { this.skeletonData = skeletonData; name = skeletonData?.Name ?? "SkeletonData"; }
        /// <summary>
        /// Returns the stored data and ignores quiet; spine-unity's version loads the data from the
        /// asset's files on the first call and caches it.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public bool initialFlipX;
        [NonSerialized] protected Skeleton skeletonValue;

        public Skeleton skeleton { get { Initialize(false); return skeletonValue; } }
        public Skeleton Skeleton => skeleton;

        internal static Skeleton NewSkeleton(SkeletonDataAsset asset, string skinName, bool flipX)
        {
            var s = new Skeleton(asset?.GetSkeletonData(false) ?? new SkeletonData());
            if (!string.IsNullOrEmpty(skinName) && skinName != "default") s.SetSkin(skinName);
            s.FlipX = flipX;
            return s;
        }

        public virtual void Initialize(bool overwrite)
        {
            if (skeletonValue != null && !overwrite) return;
            skeletonValue = NewSkeleton(skeletonDataAsset, initialSkinName, initialFlipX);
        }

        public virtual void Awake() { Initialize(false); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1f;
        [NonSerialized] AnimationState stateValue;

        public AnimationState state { get { Initialize(false); return stateValue; } }
        public AnimationState AnimationState => state;

        public string AnimationName
        {
            get { return state.GetCurrent(0)?.Animation.Name; }
            // A null or empty name only updates the field here; spine-unity clears track 0 in that
            // case.
            set { _animationName = value; if (stateValue != null && !string.IsNullOrEmpty(value)) stateValue.SetAnimation(0, value, loop); }
        }

        public override void Initialize(bool overwrite)
        {
            if (stateValue != null && !overwrite) return;
            base.Initialize(overwrite);
            stateValue = new AnimationState(new AnimationStateData(skeletonValue.Data));
            if (!string.IsNullOrEmpty(_animationName)) stateValue.SetAnimation(0, _animationName, loop);
        }

        void Update()
        {
            // No UpdateWorldTransform call follows Apply here, unlike spine-unity, which makes
            // that call each frame.
            state.Update(Time.deltaTime * timeScale);
            state.Apply(Skeleton);
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public bool initialFlipX;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        [NonSerialized] Skeleton skeletonValue;
        [NonSerialized] AnimationState stateValue;

        public Skeleton Skeleton { get { Initialize(false); return skeletonValue; } }
        public SkeletonData SkeletonData => Skeleton.Data;
        public AnimationState AnimationState { get { Initialize(false); return stateValue; } }

        public void Initialize(bool overwrite)
        {
            if (stateValue != null && !overwrite) return;
            skeletonValue = SkeletonRenderer.NewSkeleton(skeletonDataAsset, initialSkinName, initialFlipX);
            stateValue = new AnimationState(new AnimationStateData(skeletonValue.Data));
            if (!string.IsNullOrEmpty(startingAnimation)) stateValue.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Awake() { Initialize(false); }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
            AnimationState.Apply(Skeleton);
        }
    }
}
