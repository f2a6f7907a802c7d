/*
 * Cycles the attached Text through TextToScroll, showing each string for ShowTextSeconds and
 * wrapping to the first after the last. Disabling stops the coroutine and resets the index, so
 * each enable starts again from the first string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class TextScroller : MonoBehaviour
{

    Text Text;
    public float ShowTextSeconds;
    public string[] TextToScroll;
    int scrollIndex = 0;
    // Use this for initialization
    void Awake()
    {
        Text = GetComponent<Text>();
    }

    void OnEnable()
    {
        StartCoroutine(ScrollTextLoop());
    }

    void OnDisable()
    {
        scrollIndex = 0;
    }

    IEnumerator ScrollTextLoop()
    {
        while (gameObject.activeInHierarchy && gameObject.activeSelf)
        {
            if (scrollIndex == TextToScroll.Length)
                scrollIndex = 0;
            Text.text = TextToScroll[scrollIndex++];
            yield return new WaitForSeconds(ShowTextSeconds);
        }
    }
}
