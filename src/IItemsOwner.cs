/// <summary>An editable list of items (actions of a trigger or an actions owner).</summary>
public interface IItemsOwner<T> {
	void AddNew();
	void RemoveAt(int index);
	void Remove(T item);
	void MoveUp(T item);
	void MoveDown(T item);
	T[] Items { get; }
}
