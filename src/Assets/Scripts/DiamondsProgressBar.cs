/*
 * Shows progress toward the next diamond level as a slider and a percentage label. After a quiet
 * period, it alternates the label with a scrolling "NEXT LEVEL AT n" line. Initialize must run
 * first to supply the Diamonds source. UpdateView then refreshes only when the diamond value has
 * changed, and it restarts the idle timer each time it does.
 */
using System.Collections;
using UnityEngine;

public class DiamondsProgressBar : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected UILabel label;

    [SerializeField]
    protected UISlider progressBar;

    [SerializeField]
    protected RunningLine runningLine;

    [SerializeField]
    protected float timeAfterIdleToShowRunningLine;

    [SerializeField]
    protected float timeBetweenRunningLineRepeating;

    private int diamondsForNextLevel;
    private Diamonds diamondsLogic;
    /// <summary>
    /// Starts at -1 so the first UpdateView refreshes, unless Value is itself -1.
    /// </summary>
    private int lastValue = -1;

    #endregion

    #region Methods

    public void Initialize(Diamonds diamonds)
    {
        diamondsLogic = diamonds;
        UpdateView();
    }

    public void UpdateView()
    {
        if (lastValue != diamondsLogic.Value)
        {
            label.enabled = true;
            runningLine.Hide();
            // Cancels the running Idle loop so the idle countdown starts over after each change.
            StopAllCoroutines();

            var progress = Mathf.Clamp01(diamondsLogic.LevelProgress);

            progressBar.value = progress;
            // For example, progress 0.4567 is shown as 45.67%.
            label.text = (progress * 100).ToString("0.00") + "%";
            lastValue = diamondsLogic.Value;
            StartCoroutine(Idle());
        }
    }

    private IEnumerator Idle()
    {
        var startIdleTime = Time.time;

        while (Time.time - startIdleTime < timeAfterIdleToShowRunningLine)
        {
            yield return null;
        }

        while (true)
        {
            label.enabled = false;

            var line = string.Format("NEXT LEVEL AT {0}", diamondsLogic.NextLevelValue);

            runningLine.Show(line);

            while (runningLine.IsShowing)
            {
                yield return null;
            }

            label.enabled = true;
            yield return new WaitForSeconds(timeBetweenRunningLineRepeating);
        }
    }
    #endregion
}
