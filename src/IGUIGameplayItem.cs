/// <summary>Marks the items of the gameplay GUI.</summary>
public interface IGUIGameplayItem
{
}
