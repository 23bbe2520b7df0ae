// Stand-in for NGUI's UIButton, UIToggle, UIInput and UISlider: a click is the OnClick message NGUI sends to the clicked object (a host sends it with SendMessage("OnClick")); UIButton runs onClick when isEnabled, UIToggle flips its value and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    [SerializeField]
    private bool isEnabledValue = true;

    /// <summary>A disabled button ignores clicks.</summary>
    public bool isEnabled
    {
        get { return isEnabledValue && enabled; }
        set { isEnabledValue = value; }
    }

    protected void OnClick()
    {
        if (!isEnabled)
        {
            return;
        }
        EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool isActive;
    private bool started;

    /// <summary>Before Start, setting it sets startsActive; after, it switches the toggle (running onChange when it changes).</summary>
    public bool value
    {
        get { return started ? isActive : startsActive; }
        set
        {
            if (!started)
            {
                startsActive = value;
            }
            else
            {
                Set(value);
            }
        }
    }

    protected void Start()
    {
        started = true;
        isActive = !startsActive;
        Set(startsActive);
    }

    protected void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        value = !value;
    }

    private void Set(bool state)
    {
        if (isActive == state)
        {
            return;
        }
        isActive = state;
        EventDelegate.Execute(onChange);
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField]
    private string text = string.Empty;

    public string defaultText = string.Empty;

    public string value
    {
        get { return text; }
        set { text = value ?? string.Empty; }
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField]
    private float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}
