/// <summary>
/// Item identifiers, with None as the sole value.
/// </summary>
public enum ItemID { None }
