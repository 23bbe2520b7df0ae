/*
 * Picks one of three quality levels from the screen's longer side at startup: above 1400 pixels
 * High, above 680 Medium, otherwise Low (for example, 1280x720 gives Medium).
 */
using UnityEngine;

public class QualityManager: BaseGenericSingleton<QualityManager> {
	#region Overrided

    protected override void UniqueAwake() {
        base.UniqueAwake();

        var maxSize = Mathf.Max(Screen.width, Screen.height);
        if(maxSize > 1400) {
            QualitySettings.SetQualityLevel((int)QualityProfile.High);
        }
        else if(maxSize > 680) {
            QualitySettings.SetQualityLevel((int)QualityProfile.Medium);
        }
        else {
            QualitySettings.SetQualityLevel((int)QualityProfile.Low);
        }
    }
	#endregion

}
