/*
 * Creates a fish's name label on the tagged main canvas at Start, fades it in over two seconds,
 * then reparents it under the fish's own transform. The label is destroyed along with this object.
 * SetName only changes fishName, so the label shows the new name only if SetName is called before
 * Start builds it.
 */
using UnityEngine;
using UnityEngine.UI;
using EatMe.Character;

namespace EatMe.Character
{
	public class FishNameController : MonoBehaviour
	{
		public string fishName;

        Transform canvas;
        RectTransform canvasRectTransform;
        GameObject nameLabel;
        RectTransform nameRectTransform;

		public GameObject nameObject;
        public Transform fish;

        Text nameText;

        // Use this for initialization
        void Start()
        {
            canvas = GameObject.FindWithTag(EatMe.Util.Tags.MainCanvas).transform;
            canvasRectTransform = canvas.GetComponent<RectTransform>();

			nameLabel = createElement(nameObject, Camera.main.ScreenToWorldPoint(transform.position));
            // Alpha drops to 0 at once and then fades to 1 over 2 seconds, scaled by time scale
            // since ignoreTimeScale is false.
            nameLabel.GetComponent<Text>().CrossFadeAlpha(0, 0, false);
            nameLabel.GetComponent<Text>().CrossFadeAlpha(1, 2, false);
            nameRectTransform = nameLabel.GetComponent<RectTransform>();

            nameLabel.transform.SetParent(transform);
        }

		public GameObject createElement(GameObject element, Vector3 pos)
		{
			GameObject tmpLabel = Instantiate(element, Vector3.zero, Quaternion.identity) as GameObject;
			// Parenting to the canvas first makes the label a UI element before Start moves it
			// under the fish.
			tmpLabel.transform.SetParent(canvas);
			tmpLabel.GetComponent<Text>().text = fishName;
			// Scale is reset after SetParent, which keeps world scale and so can change the local
			// scale.
			tmpLabel.transform.localScale = new Vector3(1f, 1f, 1f);
			nameText = tmpLabel.GetComponent<Text>();

			return tmpLabel;
		}

        public void SetName(string name)
        {
            fishName = name;
        }

        void OnDestroy()
        {
            Destroy(nameLabel);
        }
    }
}
