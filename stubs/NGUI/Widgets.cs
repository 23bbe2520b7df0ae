// Stand-in for NGUI's widgets: UIWidget (color, width), UILabel (text), UISprite (spriteName, fillAmount), UITexture (mainTexture) and UIPanel (alpha); they keep what the scripts set, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    private Color colorValue = Color.white;

    [SerializeField]
    private int widthValue = 100;

    public Color color
    {
        get { return colorValue; }
        set { colorValue = value; }
    }

    /// <summary>Width in pixels (as laid out; settable by the host).</summary>
    public int width
    {
        get { return widthValue; }
        set { widthValue = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField]
    private string textValue = string.Empty;

    public string text
    {
        get { return textValue; }
        set { textValue = value ?? string.Empty; }
    }
}

public class UISprite : UIWidget
{
    [SerializeField]
    private string spriteNameValue;

    [SerializeField]
    private float fillAmountValue = 1f;

    public string spriteName
    {
        get { return spriteNameValue; }
        set { spriteNameValue = value; }
    }

    public float fillAmount
    {
        get { return fillAmountValue; }
        set { fillAmountValue = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    [SerializeField]
    private Texture2D texture;

    public Texture2D mainTexture
    {
        get { return texture; }
        set { texture = value; }
    }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField]
    private float alphaValue = 1f;

    public float alpha
    {
        get { return alphaValue; }
        set { alphaValue = Mathf.Clamp01(value); }
    }
}
