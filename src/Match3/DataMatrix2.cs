using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObroMex.Match3
{
    /// <summary>
    /// A grid of Size.x by Size.y values. Enumeration goes row by row from the top row (highest y)
    /// down, left to right within a row, and yields empty cells too.
    /// </summary>
    public class DataMatrix2<T> : IEnumerable<T>
    {
        private T[,] _data = new T[0, 0];

        public Vector2Int Size { get; private set; }

        public T this[Vector2Int position]
        {
            get => _data[position.x, position.y];
            set => _data[position.x, position.y] = value;
        }

        public T this[int x, int y]
        {
            get => _data[x, y];
            set => _data[x, y] = value;
        }

        /// <summary>
        /// Drops the old content: every cell of the new size holds fill.
        /// </summary>
        public void Resize(Vector2Int size, T fill)
        {
            Size = size;
            _data = new T[size.x, size.y];
            for (var x = 0; x < size.x; x++)
            {
                for (var y = 0; y < size.y; y++)
                    _data[x, y] = fill;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (var y = Size.y - 1; y >= 0; y--)
            {
                for (var x = 0; x < Size.x; x++)
                    yield return _data[x, y];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
