/*
 * A growable array list: items live in buffer and only the first size slots count. Add grows the
 * buffer through AllocateMore, removals shift later items down to keep order, Clear just resets
 * size while Release also drops the buffer, and Push, Pop and Peek work on the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Faster alternative to List<T>.
/// </summary>

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

    /// <summary>
    /// Trim first cuts buffer to exactly size items, so the array returned is the list's own
    /// buffer, and it is null when the list is empty.
    /// </summary>
    public T[] ToArray()
    {
        Trim();
        return buffer;
    }

	public IEnumerator<T> GetEnumerator()
	{
		if (buffer != null)
		{
			for (int i = 0; i < size; ++i)
			{
				yield return buffer[i];
			}
		}
	}

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Push(T val) { Add(val); }
	/// <summary>
	/// Pop and Peek read buffer[size - 1], so they need at least one item.
	/// </summary>
	public T Pop() { T val = Last; RemoveAt(size - 1); return val; }
	public T Peek() { return Last; }
	public T Last { get { return buffer[size - 1]; } set { buffer[size - 1] = value; } }

	void AllocateMore()
	{
		// Doubles the capacity with a floor of 32: a null buffer gets 32 slots, and one of 32
		// grows to 64.
		T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
		buffer = newList;
	}

	void Trim()
	{
		if (size > 0)
		{
			if (size < buffer.Length)
			{
				T[] newList = new T[size];
				for (int i = 0; i < size; ++i) newList[i] = buffer[i];
				buffer = newList;
			}
		}
		else buffer = null;
	}

	/// <summary>
	/// Keeps the buffer and its contents; later Adds overwrite the old slots.
	/// </summary>
	public void Clear() { size = 0; }

	public void Release()
	{ 
		size = 0; 
		buffer = null; 
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	public void Remove(T item)
	{
		if (buffer != null)
		{
			EqualityComparer<T> comp = EqualityComparer<T>.Default;

			for (int i = 0; i < size; ++i)
			{
				if (comp.Equals(buffer[i], item))
				{
					--size;
					buffer[i] = default(T);
					// Shifts every later item down one slot to keep the order; only the first
					// match is removed.
					for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
					return;
				}
			}
		}
	}

	public void RemoveAt(int index)
	{
		// Indexes at or beyond size are ignored.
		if (buffer != null && index < size)
		{
			--size;
			buffer[index] = default(T);
			for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
		}
	}

    /// <summary>
    /// Returns whether the specified object is present within the list.
    /// </summary>

    public bool Contains(T item)
    {
        return Contains(item, EqualityComparer<T>.Default);
    }

    /// <summary>
    /// Returns whether the specified object using the specified comparison operator is present within the list.
    /// </summary>

    public bool Contains(T item, IEqualityComparer<T> comp)
    {
        if (buffer != null)
        {
            for (int i = 0; i < size; ++i)
            {
                if (comp.Equals(buffer[i], item))
                    return true;
            }
        }
        return false;
    }
}
