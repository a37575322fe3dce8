// Stand-in for NGUI's BetterList<T>: a growable list over List<T> with the members the game calls
// (Count, the indexer, Add/NewAdd, Insert, Remove, RemoveAt, RemoveAll, Clear, IndexOf from a start, Sort, ToArray, foreach).
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    readonly List<T> items = new List<T>();

    public int Count { get { return items.Count; } }
    public T this[int index] { get { return items[index]; } }

    public void Add(T item) { items.Add(item); }
    public void NewAdd(T item) { items.Add(item); }
    public void Insert(int index, T item) { items.Insert(index, item); }
    public bool Remove(T item) { return items.Remove(item); }
    public void RemoveAt(int index) { items.RemoveAt(index); }
    public int RemoveAll(Predicate<T> match) { return items.RemoveAll(match); }
    public void Clear() { items.Clear(); }
    public int IndexOf(T item, int startIndex) { return items.IndexOf(item, startIndex); }
    public void Sort() { items.Sort(); }
    public T[] ToArray() { return items.ToArray(); }

    public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
