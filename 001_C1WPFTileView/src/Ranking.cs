using System.Collections.Generic;

namespace C1.WPF.TileView
{
    /// <summary>
    /// The order in which the tiles are shown: maps the index of an item in the C1TileView's Items
    /// to its rank (its slot in the panel) and back. Without reordering, rank and index are the same.
    /// </summary>
    internal class Ranking
    {
        // indexes[rank] is the index of the item shown at that rank.
        private readonly List<int> indexes = new List<int>();

        /// <summary>
        /// <paramref name="count"/> items were inserted at <paramref name="index"/>; they are shown at the ranks from <paramref name="index"/> on.
        /// </summary>
        public void OnAdded(int index, int count)
        {
            // Items at or after the insertion point move up by count, so every stored index still
            // names the same item.
            for (int rank = 0; rank < indexes.Count; rank++)
            {
                if (indexes[rank] >= index)
                {
                    indexes[rank] += count;
                }
            }

            // The ranking may be shorter than Items. An insertion beyond its end is appended
            // there, keeping the new items together and in order.
            int at = index;
            if (at > indexes.Count)
            {
                at = indexes.Count;
            }

            for (int i = 0; i < count; i++)
            {
                indexes.Insert(at + i, index + i);
            }
        }

        /// <summary>
        /// <paramref name="count"/> items were removed from <paramref name="index"/> on.
        /// </summary>
        public void OnRemoved(int index, int count)
        {
            // Ranks of removed items go first, then later indexes close the gap. Example: removing
            // 2 items at 1 turns stored index 4 into 2.
            indexes.RemoveAll(delegate(int i) { return i >= index && i < index + count; });

            for (int rank = 0; rank < indexes.Count; rank++)
            {
                if (indexes[rank] >= index + count)
                {
                    indexes[rank] -= count;
                }
            }
        }

        /// <summary>
        /// The items were replaced by <paramref name="count"/> others, shown in their own order.
        /// </summary>
        public void OnReset(int count)
        {
            indexes.Clear();
            for (int i = 0; i < count; i++)
            {
                indexes.Add(i);
            }
        }

        /// <summary>
        /// Shows the item <paramref name="fromIndex"/> at the rank of the item <paramref name="toIndex"/>,
        /// the items between them moving by one rank, without changing the items themselves.
        /// </summary>
        public void VirtualMove(int fromIndex, int toIndex)
        {
            int fromRank = RankFromIndex(fromIndex);
            int toRank = RankFromIndex(toIndex);

            // After the removal the ranks past fromRank shift down, so inserting at toRank still
            // lands on the old rank of toIndex. Example: [a,b,c,d] with a moved to c's rank 2
            // gives [b,c,a,d].
            indexes.RemoveAt(fromRank);
            indexes.Insert(toRank, fromIndex);
        }

        /// <summary>
        /// The index of the item shown at <paramref name="rank"/>.
        /// </summary>
        public int IndexFromRank(int rank)
        {
            if (rank >= 0 && rank < indexes.Count)
            {
                return indexes[rank];
            }

            // Ranks past the tracked list map to themselves.
            return rank;
        }

        /// <summary>
        /// The rank the item <paramref name="index"/> is shown at (-1 for -1).
        /// </summary>
        public int RankFromIndex(int index)
        {
            int rank = indexes.IndexOf(index);
            // An index that is not tracked is shown at its own rank.
            if (rank == -1)
            {
                return index;
            }

            return rank;
        }
    }
}
