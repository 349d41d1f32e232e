/*
 * Keeps a private copy of a sequence, so its elements can be read by index but not replaced.
 */
using System.Collections.Generic;
using System.Linq;

namespace Valbetra.Dornezo.Core.Containers
{
    /// <summary>
    /// Elements fixed at construction, read by index.
    /// </summary>
    public class ReadOnlyArray<T>
    {
        private readonly T[] elements;

        public ReadOnlyArray(IEnumerable<T> elements)
        {
            if (elements == null)
                throw new System.ArgumentNullException("elements");

            // ToArray copies the sequence, so later changes to the source do not show here.
            this.elements = elements.ToArray();
        }

        public int Length
        {
            get { return elements.Length; }
        }

        public T this[int index]
        {
            // An index outside 0 to Length-1 throws IndexOutOfRangeException.
            get { return elements[index]; }
        }
    }
}
