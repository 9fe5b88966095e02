/// <summary>Highest comes first in the listeners' ascending order.</summary>
public enum ListenerPriority { Highest, Normal }
