/*
 * Checks how Ranking maps item indexes to the ranks they are shown at, and back, as items are
 * added, removed, reset and virtually moved.
 */
using C1.WPF.TileView;
using Xunit;

namespace DorviVel.Tests
{
    public class RankingTests
    {
        /// <summary>
        /// Lists the index shown at each rank and asserts that RankFromIndex inverts IndexFromRank
        /// at every rank, so each test checks both directions.
        /// </summary>
        private static int[] IndexesByRank(Ranking ranking, int count)
        {
            var indexes = new int[count];
            for (int rank = 0; rank < count; rank++)
            {
                indexes[rank] = ranking.IndexFromRank(rank);
                Assert.Equal(rank, ranking.RankFromIndex(indexes[rank]));
            }
            return indexes;
        }

        [Fact]
        public void ItemsAddedOneByOneAreShownInTheirOrder()
        {
            // as C1TileView.OnItemsChanged reports items added in XAML
            var ranking = new Ranking();
            for (int i = 0; i < 3; i++)
            {
                ranking.OnAdded(i, 1);
            }

            Assert.Equal(new[] { 0, 1, 2 }, IndexesByRank(ranking, 3));
        }

        [Fact]
        public void VirtualMoveShowsTheItemAtTheTargetsRankAndMovingItBackUndoesIt()
        {
            var ranking = new Ranking();
            ranking.OnReset(4);

            // The expected orders show VirtualMove(a, b) puts item a at the current rank of item
            // b: item 0 takes item 2's rank 2 and items 1 and 2 move up; then item 0 takes item
            // 1's rank 0.
            ranking.VirtualMove(0, 2);
            Assert.Equal(new[] { 1, 2, 0, 3 }, IndexesByRank(ranking, 4));

            ranking.VirtualMove(0, 1);
            Assert.Equal(new[] { 0, 1, 2, 3 }, IndexesByRank(ranking, 4));
        }

        [Fact]
        public void AddingAfterAMoveShiftsTheLaterIndexesAndShowsTheNewItemAtItsIndex()
        {
            var ranking = new Ranking();
            ranking.OnReset(3);
            ranking.VirtualMove(0, 2);

            // Before this the ranks hold 1, 2, 0; the new index 1 is shown at rank 1 and the old 1
            // and 2 become 2 and 3, giving 2, 1, 3, 0.
            ranking.OnAdded(1, 1);

            Assert.Equal(new[] { 2, 1, 3, 0 }, IndexesByRank(ranking, 4));
        }

        [Fact]
        public void RemovingAfterAMoveDropsTheItemsAndShiftsTheLaterIndexes()
        {
            var ranking = new Ranking();
            ranking.OnReset(4);
            ranking.VirtualMove(3, 0);

            // The move gives 3, 0, 1, 2; dropping indexes 1 and 2 leaves 3 and 0, with 3
            // renumbered to 1.
            ranking.OnRemoved(1, 2);

            Assert.Equal(new[] { 1, 0 }, IndexesByRank(ranking, 2));
        }

        [Fact]
        public void ResetForgetsTheMovesAndUnknownIndexesAndRanksMapToThemselves()
        {
            var ranking = new Ranking();
            ranking.OnReset(3);
            ranking.VirtualMove(2, 0);

            ranking.OnReset(2);

            Assert.Equal(new[] { 0, 1 }, IndexesByRank(ranking, 2));
            // the panel asks for the rank of -1 when a container is no item's
            Assert.Equal(-1, ranking.RankFromIndex(-1));
            // A rank past the items, here 5 with two items, maps to the same number as an index.
            Assert.Equal(5, ranking.IndexFromRank(5));
        }
    }
}
