// Stand-in for UnityScript's runtime library (UnityScript.Lang.Array and UnityBuiltins), written
// from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
    /// <summary>A growable list of objects: a read past the end gives null, a write past the end grows it.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items;
        public Array(params object[] items) { this.items = new List<object>(items ?? new object[0]); }

        public object this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : null; }
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }
        public int length { get { return items.Count; } }
        public int Count { get { return items.Count; } }
        public void Add(object value) { items.Add(value); }
        public void Clear() { items.Clear(); }
        public void clear() { items.Clear(); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public void Splice(int index, int howMany, params object[] newItems)
        {
            items.RemoveRange(index, System.Math.Min(howMany, items.Count - index));
            items.InsertRange(index, newItems);
        }
        public void Sort() { items.Sort(Comparer<object>.Default); }
        public void Reverse() { items.Reverse(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
    }
}
