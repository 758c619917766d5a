// Stand-in for NGUI (BetterList<T>): a growable list whose backing array (buffer) and count (size) are open.
using System;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
			Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size)
			return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	// Empties the list and keeps the buffer for reuse.
	public void Clear()
	{
		if (buffer != null)
			Array.Clear(buffer, 0, size);
		size = 0;
	}
}
