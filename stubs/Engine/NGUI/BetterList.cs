// Stand-in for NGUI's BetterList<T> (NGUI is not available here): a growable array with a public buffer.
public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }
}
