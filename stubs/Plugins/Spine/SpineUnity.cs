// Stand-in for the Spine runtime for Unity (namespace Spine.Unity, the API before 3.6): the skeleton
// components (SkeletonRenderer, SkeletonAnimation, SkeletonAnimator, SkeletonGraphic), the
// SkeletonDataAsset and the [SpineAnimation] attribute. A component builds its skeleton (and animation
// state) when it wakes or is initialized, and advances the animation state each frame; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		public RuntimeAnimatorController controller;
	}

	/// <summary>Marks a string field as holding an animation name of the skeleton.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		public string initialSkinName;

		[NonSerialized]
		public Skeleton skeleton;

		[NonSerialized]
		public bool valid;

		public Skeleton Skeleton
		{
			get
			{
				Initialize(false);
				return skeleton;
			}
		}

		public SkeletonDataAsset SkeletonDataAsset
		{
			get { return skeletonDataAsset; }
		}

		void Awake()
		{
			Initialize(false);
		}

		/// <summary>Builds the skeleton with its initial skin; an existing one is kept unless overwrite is set.</summary>
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;

			skeleton = new Skeleton(initialSkinName);
			valid = true;
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[NonSerialized]
		public AnimationState state;

		public AnimationState AnimationState
		{
			get
			{
				Initialize(false);
				return state;
			}
		}

		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;

			base.Initialize(overwrite);
			state = new AnimationState();
		}

		void Update()
		{
			if (state != null)
				state.Update(Time.deltaTime);
		}
	}

	/// <summary>A skeleton posed by a Mecanim Animator instead of an animation state.</summary>
	public class SkeletonAnimator : SkeletonRenderer
	{
	}

	public class SkeletonGraphic : MaskableGraphic
	{
		public SkeletonDataAsset skeletonDataAsset;

		public string initialSkinName;

		public string startingAnimation;

		public bool startingLoop;

		[NonSerialized]
		private Skeleton skeleton;

		[NonSerialized]
		private AnimationState state;

		public Skeleton Skeleton
		{
			get
			{
				Initialize(false);
				return skeleton;
			}
		}

		public AnimationState AnimationState
		{
			get
			{
				Initialize(false);
				return state;
			}
		}

		public bool IsValid
		{
			get { return skeleton != null; }
		}

		protected override void Awake()
		{
			base.Awake();
			Initialize(false);
		}

		/// <summary>
		/// Builds the skeleton with its initial skin and a fresh animation state playing the starting
		/// animation; an existing one is kept unless overwrite is set.
		/// </summary>
		public void Initialize(bool overwrite)
		{
			if (IsValid && !overwrite)
				return;

			skeleton = new Skeleton(initialSkinName);
			state = new AnimationState();
			if (!string.IsNullOrEmpty(startingAnimation))
				state.SetAnimation(0, startingAnimation, startingLoop);
		}

		/// <summary>Rebuilds the mesh from the skeleton's pose; nothing is drawn here.</summary>
		public void UpdateMesh()
		{
		}

		void Update()
		{
			if (state != null)
				state.Update(Time.deltaTime);
		}
	}
}
