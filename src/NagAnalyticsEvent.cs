/// <summary>
/// Analytics event kinds: one for open and one for close.
/// </summary>
public enum NagAnalyticsEvent { Open, Close }
