using UnityEngine;

/// <summary>
/// The colours of a skin. Helper.colorForActivity picks the dial colour for each kind of step.
/// </summary>
public class AppSkin : MonoBehaviour {
  public Color dialInhaleColor;
  public Color dialInhaleRetainColor;
  public Color dialExhaleColor;
  public Color dialExhaleRetainColor;
}
