/*
 * Picks a stored position and scale for a RectTransform according to the screen's aspect ratio, in
 * play mode and in the editor. Each LateUpdate classifies the ratio, and only when the class
 * changes does it look up the matching setting and apply it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[Serializable]
public class RatioSetting {
    public RatioType ratioType;
    public Vector3 anchoredPosition3D;
    public Vector3 localScale;
    [HideInInspector]
    public bool isInited;
}

[ExecuteInEditMode]
public class CustomRatioFitter : MonoBehaviour {

    public List<RatioSetting> settings;
    public RectTransform rectTransform;
    public RatioType currentRatioType;

    public RatioSetting currentSetting;

    float currentRatio
    {
        get
        {
            // Multiplying by 1f forces float division; otherwise the integer division would drop
            // the fraction.
            return 1f * Screen.width / Screen.height;
        }
    }

    void UpdateRealTime() {
        if (settings != null && settings.Count > 0 && rectTransform != null)
        {
            var ratioType = GetCurrentRatioType();
            if (currentSetting == null || currentRatioType != ratioType)
            {
                currentSetting = settings.FirstOrDefault(s => s.ratioType == ratioType);
                // A setting whose isInited flag is false is found but not applied, and
                // currentRatioType is left as it was.
                if (currentSetting != null && currentSetting.isInited)
                {
                    rectTransform.anchoredPosition3D = currentSetting.anchoredPosition3D;
                    rectTransform.localScale = currentSetting.localScale;
                    currentRatioType = currentSetting.ratioType;
                }
            }
        }
    }
	void LateUpdate () {
        UpdateRealTime();
    }

    RatioType GetCurrentRatioType()
    {
        // For example, 1920x1080 (1.78) is SIXTEEN_BY_NINE, 1280x800 (1.6) is SIXTEEN_BY_TEN and
        // 1024x768 (1.33) is FOUR_BY_THREE.
        if (currentRatio >= 1.7f)
        {
            return RatioType.SIXTEEN_BY_NINE;
        }
        if (currentRatio > 1.4f)
        {
            return RatioType.SIXTEEN_BY_TEN;
        }
        return RatioType.FOUR_BY_THREE;
    }
	

}
