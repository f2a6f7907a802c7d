/*
 * Places and scales the confusion area at a position and names it after the skill type and eater
 * id. It shows the level 1 visual for evolution 0 and the level 2 visual for any higher evolution.
 * Level 1 takes the caster's rotation and is mirrored when facing backwards. Level 2 stays
 * unrotated.
 */
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillConfusionView : MonoBehaviour
    {
    	public GameObject confusionLv1;
    	public GameObject confusionLv2;
    	public SpriteRenderer confusionLv1SpriteRenderer;

    	private const string SKILL_NAME_FORMAT = "{0}_{1}";

    	public void ShowConfusion(long eaterId, sbyte evolution, float effectRadius, Vector3 position, Vector3 eulerAngles)
    	{
    		gameObject.name = string.Format(SKILL_NAME_FORMAT, SkillType.CONFUSION, eaterId);
    		transform.position = position;

    		var isLevel2 = evolution > 0;
            var isFlipped = false;
    		var localScale = new Vector3(effectRadius, effectRadius, 1.0f);
            if (!isLevel2) {
                // Uses the length of the whole Euler vector. For example, (0, 0, 180) has length
                // 180, so with radius 3 the scale becomes (3, -3, 1) and the sprite is flipped on
                // x.
                if (Mathf.Abs(eulerAngles.magnitude) > 90 && Mathf.Abs(eulerAngles.magnitude) < 270) {
                    localScale.y *= -1.0f;
                    isFlipped = true;
                }
            }
            transform.localEulerAngles = isLevel2 ? Vector3.zero : eulerAngles;
    		transform.localScale = localScale;
            confusionLv1SpriteRenderer.flipX = isFlipped;
    		confusionLv1.SetActive(!isLevel2);
    		confusionLv2.SetActive(isLevel2);
    		gameObject.SetActive(true);
    	}
    }
}
