/*
 * Holds serializable list classes for int, bool, float and string. Each is a closed subclass of
 * the generic Inheritance_List, which wraps one List<T> and forwards every ICollection<T> member
 * to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoubleList : MonoBehaviour
{
    [Serializable]
    public class IntList : Inheritance_List<int>
    {
    }

    [Serializable]
    public class BoolList : Inheritance_List<bool>
    {
    }

    [Serializable]
    public class FloatList : Inheritance_List<float>
    {
    }

    [Serializable]
    public class StringList : Inheritance_List<string>
    {
    }

    [Serializable]
    public class Inheritance_List<T> : ICollection<T>
    {
        /// <summary>
        /// Every member below forwards to this list, so changes made through the wrapper or through
        /// inner affect the same data.
        /// </summary>
        public List<T> inner = new List<T>(); //자유롭게 쓸 수 있도록 public

        #region ICollection implementation
        /// <summary>
        /// As with List&lt;T&gt;, an index outside 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public T this[int key] { get => inner[key]; set => inner[key] = value; }
        public int Count => inner.Count;
        /// <summary>
        /// Reports List&lt;T&gt;'s own answer, which is false.
        /// </summary>
        public bool IsReadOnly => ((ICollection<T>)inner).IsReadOnly;

        public void Add(T item)
        {
            inner.Add(item);
        }

        public void Clear()
        {
            inner.Clear();
        }

        public bool Contains(T item)
        {
            return inner.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            inner.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return inner.GetEnumerator();
        }

        public bool Remove(T item)
        {
            return inner.Remove(item);
        }

        /// <summary>
        /// The non-generic enumerator uses the same list, so a foreach over IEnumerable yields the
        /// same items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return inner.GetEnumerator();
        }
        #endregion
    }
}
