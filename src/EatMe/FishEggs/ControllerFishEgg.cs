/*
 * Drives one pooled egg object left by a fish. SetData stores the FishEggData, shows the art child
 * matching its egg type (oriented to the eater where known) and places the object at its start
 * position. Each FixedUpdate lerps from StartMovementPosition toward TargetMovementPosition over
 * moveStepLength, and UpdatePosition restarts that lerp from the current spot when new positions
 * arrive. A non-zero velocity pushes the target ahead so the egg keeps moving between updates.
 * Explode plays a reused area-damage animation at the egg and hides it on completion.
 */
using System;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using SkillType = EatMe.Skills.SkillType;
using Spine.Unity;
using EatMe.Character;
using EatMe.Pool;
using EatMe.Skills;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Helper;
using BranoVex.Util;
using Calleza.Packets;
using Calleza.Enums;
using CharacterController = EatMe.Character.CharacterController;
using Debug = BranoVex.Util.Debug;

namespace EatMe.FishEggs
{
	public class ControllerFishEgg : MonoBehaviour, IPoolItem<FishEggData>
	{
		public GameObject RegularPooArt;
		public GameObject FishHook;
		public GameObject FishShadow;
		public GameObject FishSuicide;
		public GameObject FishForceSplit;
		public GameObject Smoke;
		public GameObject Torpedo;
		public Transform FishShadowArt;
		public LineRenderer HookLine;

		public FishEggData FishEggData { get { return _fishEggData; } }
		public long Id { get { return _fishEggData.FishEggId; } }
		public event Action OnDestroyed;

		public const float DepthZ = 5;
		public long processedAtFrame = -1;

		/// <summary>
		/// Number of frames the target is pushed ahead when a velocity is known; it also multiplies
		/// the lerp duration, so the two stay matched.
		/// </summary>
		private const int MAX_EXTRAPOLATION_FRAME_COUNT = 60;

		private FishEggData _fishEggData;
		private Vector3 destination;
		private float lerpTime;
		private Vector3 TargetMovementPosition;
		private Vector3 StartMovementPosition;
		private float startMoveTime;
		private float frameMoveStepLength;
		private float moveStepLength;
		private GameObject _skillObject;
		private CharacterController fishForHook;
		private ObjectRotator regularPooRotator;
		private SkeletonAnimation explosionSkeletonAnimation;
		private TrailRenderer trailRenderer;

		void Awake()
		{
			// The true argument finds these components even while RegularPooArt is inactive, which
			// it is for every non-poo egg type.
			regularPooRotator = RegularPooArt.GetComponentInChildren<ObjectRotator>(true);
			trailRenderer = RegularPooArt.GetComponentInChildren<TrailRenderer>(true);
		}

		public void SetData(FishEggData data)
		{
			// FrameDuration is divided by 1000, so a FrameDuration of 50 gives a per-frame step of
			// 0.05 measured against Time.time. It must be set before SetupStartPosition, which
			// uses it to size the lerp.
			frameMoveStepLength = GameDataContainer.WorldData.FrameDuration / 1000f;

			_fishEggData = data;
			SetupPooArt();
			SetupStartPosition();
		}

		public void Explode(float explosionRadius)
		{
			Debug.LogFormat("Explode : {0}", explosionRadius);
			// The skill prefab is instantiated only on the first explosion and reused afterwards,
			// so repeated explosions of a pooled egg create no new objects.
			if (_skillObject == null)
			{
				_skillObject = Instantiate(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject (SkillType.AREA_DAMAGE.ToString ()));
				explosionSkeletonAnimation = _skillObject.GetComponentInChildren<SkeletonAnimation>();
			}
			_skillObject.name = SkillType.AREA_DAMAGE + "_" + Id;
			_skillObject.transform.position = gameObject.transform.position;
			// The radius becomes the x and y scale, so a radius of 0 scales the effect to nothing;
			// the warning below logs that case.
			_skillObject.transform.localScale = new Vector3(explosionRadius, explosionRadius, 1.0f);
			_skillObject.SetActive(true);

			if (explosionRadius == 0)
			{
				Debug.LogWarning("Explode explosionRadius is ZERO");
			}

			// Track 0 plays once without looping. Its Complete callback hides the effect and
			// resets its scale to one, so the next Explode starts from a known state.
			var trackEntry = explosionSkeletonAnimation.AnimationState.SetAnimation(0,"animation",false);
			trackEntry.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
				StopSkillEffectOnMyPlayer();
			};
		}

		private void StopSkillEffectOnMyPlayer()
		{
			_skillObject.SetActive(false);
			_skillObject.transform.localScale = Vector3.one;
		}

		void FixedUpdate()
		{
			ProcessStepToTargetPosition();
		}

		void OnDestroy()
		{
			if (OnDestroyed != null)
			{
				OnDestroyed();
			}
		}

		void SetupPooArt()
		{
			// The eater may not be found. In that case, setups that orient art to the fish skip
			// that step, and smoke stays fully opaque.
			var eater = MonoSingleton<CharacterManager>.Instance.GetCharacterController (_fishEggData.EaterId);
			SetupRegularPooArt (eater);
			SetupHookArt(eater);
			SetupShadowArt (eater);
			SetupSuicidalArt(eater);
			SetupForceSplitArt(eater);
            SetupSmokeArt(eater);
			SetupTorpedoArt(eater);
		}

        void SetupTorpedoArt(CharacterController eater)
        {
            if (Torpedo != null)
            {
                Torpedo.SetActive(IsTorpedo());
            }
		}

        void SetupSmokeArt(CharacterController eater)
        {
            if (Smoke != null)
            {
                Smoke.SetActive(IsSmokeFish());
                if (IsSmokeFish())
                {
                    SkeletonRenderer skeletonRenderer = Smoke.GetComponentInChildren<SkeletonRenderer>();
                    var color = skeletonRenderer.skeleton.GetColor();
                    // Smoke left by the local player is drawn at 0.35 alpha, while smoke from
                    // other fish or an unknown eater stays opaque.
                    color.a = eater != null && eater.IsMyPlayer ? 0.35f : 1.0f;
                    skeletonRenderer.skeleton.SetColor(color);

                    Animator anim = Smoke.GetComponentInChildren<Animator>();
                    anim.Rebind();
                }
            }
        }

		void SetupForceSplitArt(CharacterController character = null)
		{
			if (FishForceSplit != null)
			{
				FishForceSplit.SetActive (IsForceSplitPoo());
				if (character != null)
				{
					// When the fish view is mirrored by a negative y scale, 180 degrees is
					// subtracted from its z angle to offset the mirror; for example, a view angle
					// of 30 becomes -150.
					FishForceSplit.transform.rotation = character.fishView.localScale.y < 0 ? Quaternion.Euler(0,0, character.fishView.rotation.eulerAngles.z - 180) : character.fishView.rotation;
				}
			}
		}

		void SetupRegularPooArt(CharacterController character = null)
		{
			if (RegularPooArt != null)
			{
				RegularPooArt.SetActive (IsRegularFishPoo ());
				regularPooRotator.enabled = IsRegularFishPoo();
			}
		}

		void SetupHookArt(CharacterController character = null)
		{
			if (FishHook != null)
			{
				FishHook.SetActive (IsFishHook());
				if (character != null)
				{
					FishHook.transform.rotation = character.fishView.rotation;
					fishForHook = character;
					// Both line ends start at the fish, so the line has zero length until
					// ProcessStepToTargetPosition moves the second end with the egg.
					HookLine.SetPosition(0, fishForHook.transform.position);
					HookLine.SetPosition(1, fishForHook.transform.position);
				}
			}
		}

		void SetupShadowArt(CharacterController character = null)
		{
			if (FishShadow != null)
			{
				FishShadow.SetActive (IsShadowFish());
				if (character != null)
				{
					FishShadow.transform.rotation = character.fishView.rotation;
					FishShadow.transform.localScale = character.transform.localScale;

					UpdateArtFlipByRotation(FishShadow.transform, FishShadowArt);
				}
			}
		}

		void SetupSuicidalArt(CharacterController character = null)
		{
			if (FishSuicide != null)
			{
				FishSuicide.SetActive (IsSuicidalFish());
				if (character != null)
				{
					FishSuicide.transform.localRotation = character.transform.localRotation;
					FishSuicide.transform.localScale = character.transform.localScale;
				}
			}
		}

		bool IsForceSplitPoo()
		{
			// Five explosion types share the force-split art. A type matched by none of these
			// predicates shows no art child at all.
			return _fishEggData.type == FishEggType.EXPLOSION || _fishEggData.type == FishEggType.EXPLOSION_II || _fishEggData.type == FishEggType.FRONT_EXPLOSION || _fishEggData.type == FishEggType.FRONT_EXPLOSION_II || _fishEggData.type == FishEggType.FRONT_EXPLOSION_III;
		}

		bool IsFishHook()
		{
			return _fishEggData.type == FishEggType.HOOK;
		}

		bool IsRegularFishPoo()
		{
			return _fishEggData.type == FishEggType.POO || _fishEggData.type == FishEggType.POO_II;
		}

		bool IsShadowFish()
		{
			return _fishEggData.type == FishEggType.SHADOW;
		}

		bool IsSuicidalFish()
		{
			return _fishEggData.type == FishEggType.BOMB;
		}

		bool IsSmokeFish()
		{
			return _fishEggData.type == FishEggType.SMOKE;
		}

        bool IsTorpedo()
        {
            return _fishEggData.type == FishEggType.TORPEDO;
        }

		void SetupStartPosition()
		{
			Vector3 _velocity = new Vector2(_fishEggData.Velocity.X, _fishEggData.Velocity.Y);
			Vector3 startPos = new Vector3(_fishEggData.StartPosition.X, _fishEggData.StartPosition.Y);
			Vector3 endPos = new Vector3(_fishEggData.EndPosition.X, _fishEggData.EndPosition.Y);

			StartMovementPosition = startPos;
			transform.position = startPos;

			SetTargetMovementPosition(endPos, _velocity);
		}

		void ProcessStepToTargetPosition()
		{
			// This stays zero until SetTargetMovementPosition has run, so FixedUpdate does nothing
			// on an egg that has no data yet.
			if (moveStepLength > 0)
			{
				// Progress is a fraction of the move duration. Vector3.Lerp clamps it to 0..1, so
				// the egg rests at the target once the duration passes; for example, 1.5 into a
				// 3-long step gives halfway.
				float elapsedTime = (Time.time - startMoveTime)/moveStepLength;
				Vector3 lerpPos = Vector3.Lerp(StartMovementPosition, TargetMovementPosition, elapsedTime);

				// Positions that are NaN or outside half the world size are dropped, leaving the
				// egg where it was. For example, a world of 100 allows -50 to 50 on each axis.
				float checkSum = GameDataContainer.WorldData.WorldWidthAndHeight / 2f;
				if (!float.IsNaN(lerpPos.x) && !float.IsNaN(lerpPos.y) && Math.Abs(lerpPos.x) <= checkSum && Math.Abs(lerpPos.y) <= checkSum)
				{
					transform.position = lerpPos;
					if (fishForHook != null && IsFishHook ()) {
						HookLine.SetPosition(0, fishForHook.transform.position);
						HookLine.SetPosition(1, lerpPos);
					}
					if (IsRegularFishPoo ())
					{
						// The poo spins only until the move completes, and its trail turns on only
						// after the first tenth of the move.
						regularPooRotator.enabled = elapsedTime < 1;
						trailRenderer.enabled = elapsedTime > 0.1f;
					}
				}
				UpdateArtRotation (Torpedo);
			}
			
		}

		public void UpdatePosition(Vector3 startPosition, Vector2 endPosition, Vector3 velocity)
		{
			// Catches the egg up to the current lerp point before the old segment is replaced.
			ProcessStepToTargetPosition();

			// A drift of more than 3 units from the given start is snapped to it. Smaller gaps are
			// kept and smoothed by the new lerp.
			if((transform.position - startPosition).magnitude > 3)
			{
				transform.position = startPosition;
			}

			StartMovementPosition = transform.position;

			SetTargetMovementPosition(endPosition, velocity);

		}

		private void SetTargetMovementPosition(Vector2 position, Vector3 velocity)
		{
			TargetMovementPosition = position;
			this.startMoveTime = Time.time;

			if (velocity.magnitude != 0)
			{
				// Extrapolates past the given end and stretches the duration to 60 frame steps.
				// For example, velocity (1,0) with FrameDuration 50 adds (3000,0) and gives a
				// duration of 3.
				TargetMovementPosition += velocity * MAX_EXTRAPOLATION_FRAME_COUNT * GameDataContainer.WorldData.FrameDuration;
				moveStepLength = frameMoveStepLength * MAX_EXTRAPOLATION_FRAME_COUNT;
			}
			else
			{
				moveStepLength = frameMoveStepLength;
			}
		}

		private void UpdateArtFlipByRotation(Transform origin, Transform art)
		{
			var artScale = art.localScale;
			// Uses the length of the whole Euler vector, so a z angle of 180 flips the art and one
			// of 45 does not.
			bool isFlip = (origin.eulerAngles.magnitude > 90 && origin.eulerAngles.magnitude < 270);
			artScale.y = Mathf.Abs(artScale.y) * (isFlip ? -1 : 1);
			art.localScale = artScale;
		}

		private void UpdateArtRotation(params GameObject[] arr)
		{
			if (arr != null && arr.Length > 0 && TargetMovementPosition != StartMovementPosition) 
			{
				Vector3 dir = Vector3.Normalize(TargetMovementPosition - StartMovementPosition);
				float sign = Vector3.Dot(Vector3.right, dir);
				// The angle is measured from straight down and signed by the direction's x part,
				// so moving right gives +90 on z and moving left gives -90.
				float angle = Vector3.Angle(Vector3.down, dir);

				Array.ForEach<GameObject>(arr, delegate(GameObject go) {
					if (go != null)
						go.transform.localEulerAngles = Vector3.forward * angle * Mathf.Sign (sign);
				});
			}
		}
	}
}
