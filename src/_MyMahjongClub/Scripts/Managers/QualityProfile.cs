/// <summary>
/// Three quality levels, numbered 0 to 2 from lowest to highest.
/// </summary>
public enum QualityProfile {
	Low = 0,
	Medium = 1,
	High = 2
}
