using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A List with array snapshots, so a loop can run over the elements while the list itself
/// changes. ToArray is the elements as they are now; it is rebuilt only after a change, and an
/// array handed out earlier is never changed. Array is the same, unless autoUpdate is off: then
/// it keeps the elements as they were at the last update(dt), once per frame. foreach runs over
/// ToArray. Recycle empties the list for reuse from a pool.
/// </summary>
public class ExtendList<T> : IEnumerable<T>
{
	private readonly List<T> _list = new List<T>();

	private T[] _array;

	private T[] _updateArray = new T[0];

	private bool _updateDirty;

	public bool autoUpdate = true;

	public List<T> list
	{
		get { return _list; }
	}

	public int Count
	{
		get { return _list.Count; }
	}

	public T this[int index]
	{
		get { return _list[index]; }
		set
		{
			_list[index] = value;
			changed();
		}
	}

	public T[] ToArray
	{
		get
		{
			if (_array == null)
			{
				_array = _list.ToArray();
			}
			return _array;
		}
	}

	public T[] Array
	{
		get
		{
			if (autoUpdate)
			{
				return ToArray;
			}
			return _updateArray;
		}
	}

	public void update(float dt)
	{
		if (_updateDirty)
		{
			_updateArray = ToArray;
			_updateDirty = false;
		}
	}

	private void changed()
	{
		_array = null;
		_updateDirty = true;
	}

	public void Add(T item)
	{
		_list.Add(item);
		changed();
	}

	public void Insert(int index, T item)
	{
		_list.Insert(index, item);
		changed();
	}

	public bool Remove(T item)
	{
		bool removed = _list.Remove(item);
		if (removed)
		{
			changed();
		}
		return removed;
	}

	public void RemoveAt(int index)
	{
		_list.RemoveAt(index);
		changed();
	}

	public void RemoveRange(int index, int count)
	{
		_list.RemoveRange(index, count);
		changed();
	}

	public int RemoveAll(Predicate<T> match)
	{
		int count = _list.RemoveAll(match);
		if (count > 0)
		{
			changed();
		}
		return count;
	}

	public void Clear()
	{
		_list.Clear();
		changed();
	}

	public void Sort(Comparison<T> comparison)
	{
		_list.Sort(comparison);
		changed();
	}

	public bool Contains(T item)
	{
		return _list.Contains(item);
	}

	public int IndexOf(T item)
	{
		return _list.IndexOf(item);
	}

	public T Find(Predicate<T> match)
	{
		return _list.Find(match);
	}

	public List<T> FindAll(Predicate<T> match)
	{
		return _list.FindAll(match);
	}

	public int FindIndex(Predicate<T> match)
	{
		return _list.FindIndex(match);
	}

	/// <summary>
	/// Empties the list and turns autoUpdate back on, as a new list has it.
	/// </summary>
	public void Recycle()
	{
		Clear();
		autoUpdate = true;
		_updateArray = new T[0];
		_updateDirty = false;
	}

	public IEnumerator<T> GetEnumerator()
	{
		return ((IEnumerable<T>)ToArray).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
