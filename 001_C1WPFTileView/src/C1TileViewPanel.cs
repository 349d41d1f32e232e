/*
 * Lays out tile containers for a tile view in one of two modes: a grid of ComputedRows by
 * ComputedColumns cells when no item is maximized, or a strip of minimized tiles along the dock
 * side next to one large maximized tile. Only the visible items get containers, created through
 * the item container generator; containers that fall out of view are recycled and removed. A
 * scroll bar is the panel's first child, and its Scroll events set Offset and invalidate measure.
 * MeasureOverride turns Offset into _firstVisibleItemRank, ViewportSize and per-item strip
 * offsets. ArrangeOverride reads those values, so it depends on the measure pass that came before
 * it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace C1.WPF.TileView
{
	public sealed class C1TileViewPanel : VirtualizingPanel
	{
		/// <summary>
		/// Grid size worked out in each measure pass from the owner's Rows and Columns, with the
		/// blanks filled in from the item count.
		/// </summary>
		private int ComputedColumns { get; set; }
		private int ComputedRows { get; set; }
		/// <summary>
		/// Dock side used for layout; while no item is maximized, left and top are mapped to right
		/// and bottom in MeasureOverride.
		/// </summary>
		private Dock CalculatedDock { get; set; }

		/// <summary>
		/// First-item rank asked for by scrolling; MeasureOverride clamps and rounds it into
		/// _firstVisibleItemRank.
		/// </summary>
		private int Offset { get; set; }
		/// <summary>
		/// Number of visible slots: rows times columns in grid mode, or the count of visible strip
		/// items in maximized mode.
		/// </summary>
		private int ViewportSize { get; set; }

		private int _firstVisibleItemRank;

		/// <summary>
		/// Added as child 0 on the first measure and never removed by the detach loop, so
		/// ArrangeOverride can skip index 0.
		/// </summary>
		private ScrollBar scrollBar = new ScrollBar();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileViewPanel"/> class.
		/// </summary>
		public C1TileViewPanel()
		{
			scrollBar.SmallChange = 42;
			// Small steps move by one grid line in grid mode. Tile view Columns is only used when
			// it is positive, and then it equals ComputedColumns. In maximized mode or when
			// Columns is not set, they move one item. Every other scroll event takes the thumb
			// value as the new offset.
			scrollBar.Scroll += (s, e) =>
			{
				switch (e.ScrollEventType)
				{
					case ScrollEventType.SmallDecrement:
						{
							C1TileView tileView = this.GetItemsOwner();
							if (tileView == null || tileView.MaximizedItem != null || tileView.Columns <= 0)
							{
								SetOffset(_firstVisibleItemRank - 1);
							}
							else if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
							{
								SetOffset(_firstVisibleItemRank - tileView.Columns);
							}
							else
							{
								SetOffset(_firstVisibleItemRank - ComputedRows);
							}
							break;
						}
					case ScrollEventType.SmallIncrement:
						{
							C1TileView tileView = this.GetItemsOwner();
							if (tileView == null || tileView.MaximizedItem != null || tileView.Columns <= 0)
							{
								SetOffset(_firstVisibleItemRank + 1);
							}
							else if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
							{
								SetOffset(_firstVisibleItemRank + tileView.Columns);
							}
							else
							{
								SetOffset(_firstVisibleItemRank + ComputedRows);
							}
							break;
						}
					default:
						{
							SetOffset((int)e.NewValue);
							break;
						}
				}
			};
		}

		/// <summary>
		/// Makes the protected base method callable as an internal member.
		/// </summary>
		internal new void RemoveInternalChildRange(int index, int range)
		{
			base.RemoveInternalChildRange(index, range);
		}

		/// <summary>
		/// Realizes the container for a single item index and makes it a child. A recycled
		/// container can come back without being in Children, so it is added when it is new or
		/// missing. Containers whose isPrepared flag is false get prepared before they are
		/// returned.
		/// </summary>
		private C1TileViewItem Generate(int index)
		{
			GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(index);
			C1TileViewItem containerRef;
			using (this.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
			{
				bool newContainerCreated;
				containerRef = (C1TileViewItem)this.ItemContainerGenerator.GenerateNext(out newContainerCreated);
				if (newContainerCreated || this.Children.Contains(containerRef) == false)
				{
					this.AddInternalChild(containerRef);
				}
				if (!containerRef.isPrepared)
				{
					this.ItemContainerGenerator.PrepareItemContainer(containerRef);
				}
			}
			return containerRef;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// Registers this panel on its owner and picks the dock, the orientation and the scroll
			// bar look again on every measure.
			C1TileView tileView = this.GetItemsOwner();
			tileView.Panel = this;
			CalculatedDock = tileView.MinimizedItemsPosition;

			// Without a maximized item, left and top docks become right and bottom, so
			// dockLeftOrTop in ArrangeOverride is only true in maximized mode.
			if (tileView.MaximizedItem == null)
			{
				if (CalculatedDock == Dock.Left)
				{
					CalculatedDock = Dock.Right;
				}
				else if (CalculatedDock == Dock.Top)
				{
					CalculatedDock = Dock.Bottom;
				}
			}
			var orientation = CalculatedDock.GetOrientation();

			// Style and brushes are bound to the owner so the scroll bar follows the tile view's
			// look.
			scrollBar.SetBinding(ScrollBar.StyleProperty, new Binding().From<C1TileView>(tileView, x => x.ScrollBarStyle));
			scrollBar.SetBinding(ScrollBar.BackgroundProperty, new Binding().From<C1TileView>(tileView, x => x.Background));
			scrollBar.SetBinding(ScrollBar.ForegroundProperty, new Binding().From<C1TileView>(tileView, x => x.Foreground));
			scrollBar.SetBinding(ScrollBar.BorderBrushProperty, new Binding().From<C1TileView>(tileView, x => x.BorderBrush));
			scrollBar.SetBinding(ClearStyleExtensions.MouseOverBrushProperty, new Binding().From<C1TileView>(tileView, x => x.MouseOverBrush));
			scrollBar.SetBinding(ClearStyleExtensions.PressedBrushProperty, new Binding().From<C1TileView>(tileView, x => x.PressedBrush));

			if (this.Children.Count == 0)
			{
				this.AddInternalChild(scrollBar);
			}

			scrollBar.Orientation = this.CalculatedDock.GetOrientation().Opposite();

			bool hasScrollBar = false;
			if (tileView.ScrollBarVisibility == ScrollBarVisibility.Visible)
			{
				hasScrollBar = true;
			}
			// With Auto, a nonzero offset shows the bar for now; the mode branches below replace
			// this choice once the item counts are known.
			if (tileView.ScrollBarVisibility == ScrollBarVisibility.Auto && Offset > 0)
			{
				hasScrollBar = true;
			}

			if (tileView.Items.Count == 0)
			{
				if (tileView.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					hasScrollBar = false;
				}
				_firstVisibleItemRank = 0;
			}
			else
			{
				// Stage 1 - 
				//	Pre-Calculate the number of rows & columns to support scrolling

				ComputedColumns = tileView.Columns;
				ComputedRows = tileView.Rows;

				// Load computer value for columns and rows.
				if (ComputedRows <= 0 && ComputedColumns <= 0)
				{
					// When neither rows nor columns are set, a near-square grid is built. With 10
					// items, sqrt gives 3 by 3; 9 is less than 10, so rows becomes 4; 12 covers
					// 10, so columns stays 3.
					ComputedRows = (int)Math.Sqrt(tileView.Items.Count);
					ComputedColumns = ComputedRows;
					if (ComputedRows * ComputedColumns < tileView.Items.Count)
					{
						ComputedRows++;
					}
					if (ComputedRows * ComputedColumns < tileView.Items.Count)
					{
						ComputedColumns++;
					}
				}
				else if (ComputedRows <= 0 && 0 < ComputedColumns)
				{
					// Ceiling division: 10 items in 3 columns gives (10 + 2) / 3 = 4 rows.
					ComputedRows = (tileView.Items.Count + ComputedColumns - 1) / ComputedColumns;
				}
				else if (0 < ComputedRows && ComputedColumns <= 0)
				{
					ComputedColumns = (tileView.Items.Count + ComputedRows - 1) / ComputedRows;
				}
				// At this point we have either forced or custom rows and custom columns.

				// We now select the first visible item based on the Offset.
				_firstVisibleItemRank = this.Offset;
				// An offset past the end, for example after items were removed, is pulled back to
				// the last item.
				if (_firstVisibleItemRank >= tileView.Items.Count)
				{
					_firstVisibleItemRank = (tileView.Items.Count - 1);
				}
				if (tileView.MaximizedItem == null)
				{
					// We're allowed to round it towards the start of the row or column depending
					// on the orientation it's on.
					if (orientation == Orientation.Horizontal)
					{
						// Snaps to the start of the line, for example rank 7 with 3 columns
						// becomes 6.
						_firstVisibleItemRank = (_firstVisibleItemRank / ComputedColumns) * ComputedColumns;
					}
					else
					{
						_firstVisibleItemRank = (_firstVisibleItemRank / ComputedRows) * ComputedRows;
					}
				}

			}

			var maxChildSize = new Size();
			var residue = new Size();

			// For scrolling, we don't track the region orthogonal to nmain scrolling axis
			// The number of items that are visible on this region, is ALWAYS the same.
			// So we only need to check the main scrolling axis.
			double combinedItemSize = 0;

			int lastItemRank = 0;

			if (tileView.Items.Count == 0)
			{
				ViewportSize = 0;
			}
			else if (tileView.MaximizedItem == null)
			{
				// Stage 2 - 
				//	Verify the area that we can show. If there's an empty space on the edges,
				//	we need to go to the previous end and decrease our starting item int.
				ViewportSize = ComputedRows * ComputedColumns;

				{
					// Scrolls back when the end of the list would leave whole lines empty. With 10
					// items in a 4 by 3 grid (ViewportSize 12) and first rank 9, countToEnd is 1
					// and emptyRows is (12 - 1) / 3 = 3. First rank then drops by 9 to 0.
					int countToEnd = tileView.Items.Count - _firstVisibleItemRank;

					// x rows => (ViewportSize - countToEnd) empty spaces.
					if (orientation == Orientation.Horizontal)
					{
						var emptyRows = (ViewportSize - countToEnd) / ComputedColumns;
						if (emptyRows > 0)
						{
							_firstVisibleItemRank -= ComputedColumns * emptyRows;
						}
					}
					else
					{
						var emptyColumns = (ViewportSize - countToEnd) / ComputedRows;
						if (emptyColumns > 0)
						{
							_firstVisibleItemRank -= ComputedRows * emptyColumns;
						}
					}
				}
				// Clamped because the back-scroll can go below zero when fewer items exist than
				// cells.
				if (_firstVisibleItemRank < 0)
				{
					_firstVisibleItemRank = 0;
				}

				// Stage 3 - 
				// Measure all visible children.
				lastItemRank = _firstVisibleItemRank + ViewportSize - 1;
				if (lastItemRank >= tileView.Items.Count)
				{
					lastItemRank = tileView.Items.Count - 1;
				}

				for (int n = _firstVisibleItemRank; n <= lastItemRank; n++)
				{
					// Items are walked by rank and mapped to item indices, so display order
					// follows the owner's Ranking and not the Items order.
					C1TileViewItem containerRef = this.Generate(tileView.Ranking.IndexFromRank(n));

					if (orientation == Orientation.Horizontal)
					{
						// Each cell gets an even share of the space, with the scroll bar's size
						// taken out on its axis. The scroll bar is only measured further down, so
						// the size used here is the one from the previous pass.
						containerRef.Measure(new Size(Math.Floor((availableSize.Width -
								scrollBar.DesiredSize.Width) / ComputedColumns), 
								Math.Floor((availableSize.Height) / ComputedRows)));
					}
					else
					{
						containerRef.Measure(new Size(Math.Floor((availableSize.Width) / ComputedColumns), 
								Math.Floor((availableSize.Height - scrollBar.DesiredSize.Height) / ComputedRows)));
					}
				}

				if (tileView.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					// In Auto mode the bar shows only when the items do not all fit in the grid.
					hasScrollBar = (tileView.Items.Count > ViewportSize);
				}
				if (hasScrollBar)
				{
					scrollBar.Measure(availableSize);
				}
				else
				{
					// A zero-size measure gives the hidden bar no desired size, so it takes no
					// room in layout.
					scrollBar.Measure(new Size());
				}
			}
			else
			{
				// Stage 2 - Maximized item exists.
				// Search-and-create preceding items, starting from the selected item

				var maximizedVisible = false;

				// The maximized item never takes a strip slot, so every walk below skips its rank.
				var maximizedItemRank = tileView.Ranking.RankFromIndex(tileView.MaximizedIndex);

				// The strip leaves out the maximized item, so once the first rank passes it, each
				// rank shifts by one. The last rank is not bumped so the value stays inside the
				// list.
				if (maximizedItemRank < _firstVisibleItemRank
					&& _firstVisibleItemRank != tileView.Items.Count - 1)
				{
					_firstVisibleItemRank++;
				}

				// Forward walk: each strip item is measured at its natural size and its size on
				// the strip axis is summed. The walk stops at the first item that overflows the
				// space, or when the end of the list is reached.
				for (int n = _firstVisibleItemRank; n < tileView.Items.Count; n++)
				{
					if (n == maximizedItemRank)
					{
						// When the maximized item is last in the list, the strip ends at the item
						// before it.
						if (n == tileView.Items.Count - 1)
						{
							lastItemRank = n - 1;
							maximizedVisible = true;
						}
						continue;
					}
					
					C1TileViewItem containerRef = this.Generate(tileView.Ranking.IndexFromRank(n));
					// Infinite constraints give the natural size; strip items are then arranged at
					// their desired size along the strip.
					containerRef.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
					if (orientation == Orientation.Horizontal)
					{
						combinedItemSize += containerRef.DesiredSize.Height;
					}
					else
					{
						combinedItemSize += containerRef.DesiredSize.Width;
					}
					if ((orientation == Orientation.Horizontal && combinedItemSize > availableSize.Height) ||
						(orientation == Orientation.Vertical && combinedItemSize > availableSize.Width))
					{
						if (lastItemRank == maximizedItemRank)
						{
							lastItemRank = maximizedItemRank - 1;
						}
						// The overflowing item is left out; the one before it becomes the last
						// shown.
						lastItemRank = n - 1;
						if (lastItemRank < 0)
						{
							lastItemRank = 0;
						}
						break;
					}
					else if (n == tileView.Items.Count - 1 || 
						(maximizedItemRank == tileView.Items.Count - 1 && n == tileView.Items.Count - 2))
					{
						lastItemRank = n;
						maximizedVisible = true;
						break;
					}
				}

				// When the strip reached the end of the list, there may be free room; earlier
				// ranks are walked backward to fill it.
				if (maximizedVisible)
				{
					for (int n = _firstVisibleItemRank - 1; n > -1; n--)
					{
						if (n == maximizedItemRank)
						{
							continue;
						}
						C1TileViewItem containerRef = this.Generate(tileView.Ranking.IndexFromRank(n));
						containerRef.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
						if (orientation == Orientation.Horizontal)
						{
							combinedItemSize += containerRef.DesiredSize.Height;
						}
						else
						{
							combinedItemSize += containerRef.DesiredSize.Width;
						}
						// We broke the maximum allowed Rect, so we need to "back up"
						// and redo the while add the first item.
						if ((this.CalculatedDock.GetOrientation() == Orientation.Horizontal && combinedItemSize > availableSize.Height) ||
							(this.CalculatedDock.GetOrientation() == Orientation.Vertical && combinedItemSize > availableSize.Width))
						{
							// The item that overflowed is left out, so the strip starts one rank
							// later.
							_firstVisibleItemRank = n + 1;
							if (lastItemRank != maximizedItemRank)
							{
								break;
							}
							else
							{
								lastItemRank = maximizedItemRank + 1;
								break;
							}
						}
						else if (n == 0)
						{
							_firstVisibleItemRank = 0;
							break;
						}
					}
				}

				// Strip items are stacked one after another; each gets its running offset, which
				// ArrangeOverride uses as its position along the strip.
				double itemOffset = 0;
				for (int n = _firstVisibleItemRank; n <= lastItemRank; n++)
				{
					if (n == maximizedItemRank)
					{
						continue;
					}
					C1TileViewItem containerRef = this.Generate(tileView.Ranking.IndexFromRank(n));
					containerRef.Offset = itemOffset;
					if (orientation == Orientation.Horizontal)
					{
						itemOffset += containerRef.DesiredSize.Height;
					}
					else
					{
						itemOffset += containerRef.DesiredSize.Width;
					}
					// The largest strip item sets the strip's thickness across its axis.
					var desidedSize = containerRef.DesiredSize;
					if (maxChildSize.Width < desidedSize.Width)
					{
						maxChildSize.Width = desidedSize.Width;
					}
					if (maxChildSize.Height < desidedSize.Height)
					{
						maxChildSize.Height = desidedSize.Height;
					}
				}

				// ViewportSize counts only strip slots, so the maximized item is not counted when
				// it lies inside the range.
				if (maximizedItemRank >= _firstVisibleItemRank && maximizedItemRank <= lastItemRank)
				{
					ViewportSize = lastItemRank - _firstVisibleItemRank;
				}
				else
				{
					ViewportSize = (lastItemRank - _firstVisibleItemRank) + 1;
				}
				if (tileView.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					// Items.Count - 1 is the number of strip candidates, since the maximized item
					// is not one of them.
					hasScrollBar = ViewportSize < (tileView.Items.Count - 1);
				}
			}

			// Rounded up, and never more than the space on offer.
			maxChildSize.Width = Math.Min(availableSize.Width, Math.Ceiling(maxChildSize.Width));
			maxChildSize.Height = Math.Min(availableSize.Height, Math.Ceiling(maxChildSize.Height));

			// Prepare and verify maximized item size
			if (tileView.MaximizedItem != null)
			{
				if (hasScrollBar)
				{
					if (orientation == Orientation.Horizontal)
					{
						// The scroll bar is measured in the space left beside the strip.
						scrollBar.Measure(new Size(availableSize.Width - maxChildSize.Width, availableSize.Height));
					}
					else
					{
						scrollBar.Measure(new Size(availableSize.Width, availableSize.Height - maxChildSize.Height));
					}
				}
				else
				{
					scrollBar.Measure(new Size());
				}
				var maximizedContainerRef = this.Generate(tileView.MaximizedIndex);
				if (orientation == Orientation.Horizontal)
				{
					// The maximized tile gets everything left after the strip and the scroll bar;
					// its size is kept as residue for the desired-size result.
					maximizedContainerRef.Measure(new Size(availableSize.Width - maxChildSize.Width - scrollBar.DesiredSize.Width, 
						availableSize.Height));
				}
				else
				{
					maximizedContainerRef.Measure(new Size(availableSize.Width, 
						availableSize.Height - maxChildSize.Height - scrollBar.DesiredSize.Height));
				}
				residue = maximizedContainerRef.DesiredSize;
			}

			// Detach items that won't show on this snapshot.
			// Measure actual items other than the selected one then measure this.
			for (int n = this.Children.Count - 1; n >= 0; n--)
			{
				var actualRef = this.Children[n];
				if (actualRef != scrollBar)
				{
					int actualIndex = tileView.IndexFromTileViewItem(actualRef as C1TileViewItem);
					if (actualIndex != -1)
					{
						if (actualIndex == tileView.MaximizedIndex)
						{
							continue;
						}

						int actualRank = tileView.Ranking.RankFromIndex(actualIndex);
						if (_firstVisibleItemRank <= actualRank)
						{
							if (actualRank <= lastItemRank)
							{
								continue;
							}
						}

						GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(actualIndex);
						IRecyclingItemContainerGenerator generator = tileView.ItemContainerGenerator as IRecyclingItemContainerGenerator;
						generator.Recycle(position, 1);
					}
					this.RemoveInternalChildRange(n, 1);
				}
			}


			// Stage 4 - 
			//	Prepare scroll bar
			if (ComputedColumns == 0)
			{
				scrollBar.Maximum = 0;
			}
			else if (tileView.MaximizedItem == null)
			{
				if (orientation == Orientation.Horizontal)
				{
					// Maximum counts whole lines. With 10 items in 3 columns there are 4 rows, or
					// 12 slots, so Maximum = 12 - ViewportSize.
					var computedRows = ((tileView.Items.Count - 1) / ComputedColumns) + 1;
					scrollBar.Maximum = (computedRows * ComputedColumns) - ViewportSize;
				}
				else
				{
					var computedColumns = ((tileView.Items.Count - 1) / ComputedRows) + 1;
					scrollBar.Maximum = (computedColumns * ComputedRows) - ViewportSize;
				}
			}
			else
			{
				// Strip scrolling runs over every item but the maximized one, less the visible
				// slots.
				scrollBar.Maximum = tileView.Items.Count - ViewportSize - 1;
			}

			scrollBar.ViewportSize = ViewportSize;
			// Reports the adjusted start back to the bar, so snapping and clamping show in the
			// thumb position.
			scrollBar.Value = _firstVisibleItemRank;
			scrollBar.LargeChange = ViewportSize;

			// Stage 5 - 
			//	Return the desired size to the requester.
			Size childSize;

			if (tileView.MaximizedItem == null)
			{
				childSize = new Size(maxChildSize.Width * ComputedColumns, maxChildSize.Height * ComputedRows);
			}
			else
			{
				if (orientation == Orientation.Horizontal)
				{
					childSize = new Size(residue.Width + maxChildSize.Width, 
						Math.Min(availableSize.Height, Math.Max(combinedItemSize, residue.Height))); ;
				}
				else
					childSize = new Size(Math.Min(availableSize.Width, Math.Max(combinedItemSize, residue.Width)),
						residue.Height + maxChildSize.Height);
			}

			if (orientation == Orientation.Horizontal)
			{
				// Scrollbar size does not need to be considered in the
				// height direction.
				return new Size(scrollBar.DesiredSize.Width + childSize.Width, 
					Math.Max(scrollBar.DesiredSize.Height, childSize.Height));
			}
			else
			{
				// Scrollbar does not need to be considered in the width direction.
				return new Size(Math.Max(scrollBar.DesiredSize.Width, childSize.Width), 
					scrollBar.DesiredSize.Height + childSize.Height);
			}
		}


		protected override Size ArrangeOverride(Size finalSize)
		{
			// Clips to the final bounds so tiles that are animating or too large don't draw
			// outside the panel.
			var clipGeometry = new RectangleGeometry();
			clipGeometry.Rect = new Rect(new Point(), finalSize);
			this.Clip = clipGeometry;

			C1TileView tileView = this.GetItemsOwner();

			// Strip thickness is worked out again from the children's desired sizes, leaving out
			// the maximized tile, using the same ceiling and clamp as measure.
			Size maxChildSize = new Size();
			for (int n = 0; n < this.Children.Count; n++)
			{
				var actualRef = this.Children[n];
				int actualIndex = tileView.IndexFromTileViewItem(actualRef as C1TileViewItem);
				if (actualIndex != tileView.MaximizedIndex)
				{
					if (maxChildSize.Width < actualRef.DesiredSize.Width)
					{
						maxChildSize.Width = actualRef.DesiredSize.Width;
					}
					if (maxChildSize.Height < actualRef.DesiredSize.Height)
					{
						maxChildSize.Height = actualRef.DesiredSize.Height;
					}
				}
			}

			maxChildSize.Width = Math.Min(finalSize.Width, Math.Ceiling(maxChildSize.Width));
			maxChildSize.Height = Math.Min(finalSize.Height, Math.Ceiling(maxChildSize.Height));

			bool dockLeftOrTop = (CalculatedDock == Dock.Left || CalculatedDock == Dock.Top);
			if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
			{
				maxChildSize.Width = Math.Ceiling(maxChildSize.Width);
				// Docked left or top, the bar sits just past the strip; otherwise it sits flush
				// against the far edge.
				scrollBar.Arrange(new Rect(dockLeftOrTop ? maxChildSize.Width : finalSize.Width - scrollBar.DesiredSize.Width,
					0, 
					scrollBar.DesiredSize.Width, 
					finalSize.Height
					));
			}
			else
			{
				maxChildSize.Height = Math.Ceiling(maxChildSize.Height);
				scrollBar.Arrange(new Rect(0, 
					dockLeftOrTop ? maxChildSize.Height : finalSize.Height - scrollBar.DesiredSize.Height, 
					finalSize.Width, 
					scrollBar.DesiredSize.Height));
			}

			for (int n = 1 /* Skip scrollbar */; n < this.Children.Count; n++)
			{
				var actualRef = this.Children[n] as C1TileViewItem;
				var actualIndex = tileView.IndexFromTileViewItem(actualRef);
				var actualRank = tileView.Ranking.RankFromIndex(actualIndex);

				Rect finalRect;

				if (tileView.MaximizedItem == null)
				{
					// A grabbed tile is raised above the others (the maximized tile uses 1) so it
					// draws on top while being dragged.
					if (actualIndex == tileView.GrabbedIndex)
					{
						Panel.SetZIndex(actualRef, 2);
					}
					else
					{
						actualRef.ClearValue(Panel.ZIndexProperty);
					}

					if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
					{
						// Horizontal fills rows first and vertical fills columns first. With 3
						// columns, the 5th slot after the first visible one lands in row 1, column
						// 2.
						var currentRow = (actualRank - _firstVisibleItemRank) / ComputedColumns;
						var currentCol = (actualRank - _firstVisibleItemRank) % ComputedColumns;

						// Edges come from flooring cumulative positions, so neighbouring cells
						// share edges with no gaps. With 280 usable width and 3 columns, column 1
						// spans 93 to 186.
						var x1 = Math.Floor(currentCol * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);
						var x2 = Math.Floor((currentCol + 1) * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);

						var y1 = Math.Floor(currentRow * (finalSize.Height) / ComputedRows);
						var y2 = Math.Floor((currentRow + 1) * (finalSize.Height) / ComputedRows);

						finalRect = new Rect(x1, y1, x2 - x1, y2 - y1);
					}
					else
					{
						var currentRow = (actualRank - _firstVisibleItemRank) % ComputedRows;
						var currentCol = (actualRank - _firstVisibleItemRank) / ComputedRows;

						var x1 = Math.Floor(currentCol * finalSize.Width / ComputedColumns);
						var x2 = Math.Floor((currentCol + 1) * finalSize.Width / ComputedColumns);

						var y1 = Math.Floor(currentRow * (finalSize.Height - scrollBar.DesiredSize.Height) / ComputedRows);
						var y2 = Math.Floor((currentRow + 1) * (finalSize.Height - scrollBar.DesiredSize.Height) / ComputedRows);

						finalRect = new Rect(x1, y1, x2 - x1, y2 - y1);
					}
				}
				else if (actualIndex == tileView.MaximizedIndex)
				{
					// The maximized tile fills everything outside the strip and the scroll bar, on
					// the side facing away from the dock.
					Panel.SetZIndex(actualRef, 1);
					if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
					{
						finalRect = new Rect(
							dockLeftOrTop ? scrollBar.DesiredSize.Width + maxChildSize.Width : 0,
							0,
							finalSize.Width - scrollBar.DesiredSize.Width - maxChildSize.Width,
							finalSize.Height);
					}
					else
					{
						finalRect = new Rect(
							0,
							dockLeftOrTop ? scrollBar.DesiredSize.Height + maxChildSize.Height : 0,
							finalSize.Width,
							finalSize.Height - scrollBar.DesiredSize.Height - maxChildSize.Height);
					}
				}
				else
				{
					if (actualIndex == tileView.GrabbedIndex)
					{
						Panel.SetZIndex(actualRef, 2);
					}
					else
					{
						actualRef.ClearValue(Panel.ZIndexProperty);
					}

					if (CalculatedDock.GetOrientation() == Orientation.Horizontal)
					{
						// Strip tiles sit at the running offset worked out in measure, and are as
						// thick as the widest or tallest strip item.
						finalRect = new Rect(
							dockLeftOrTop ? 0 : finalSize.Width - scrollBar.DesiredSize.Width - maxChildSize.Width,
							actualRef.Offset,
							maxChildSize.Width,
							actualRef.DesiredSize.Height);
					}
					else
					{
						finalRect = new Rect(
							actualRef.Offset,
							dockLeftOrTop ? 0 : finalSize.Height - scrollBar.DesiredSize.Height - maxChildSize.Height,
							actualRef.DesiredSize.Width,
							maxChildSize.Height);
					}
				}
				// Animates from the previous rect before that rect is replaced, so the motion
				// starts where the tile was last placed.
				Animate(tileView, actualRef, finalRect);
				actualRef.LastFinalRect = finalRect;
				actualRef.Arrange(finalRect);
			}

			// Animation changes ZStart only in the first pass, subsequent moves
			// must not use animation.
			tileView.ShouldAnimate = false;

			return finalSize;
		}

		private C1TileView GetItemsOwner()
		{
			return (C1TileView)ItemsControl.GetItemsOwner(this);
		}

		private static void Animate(C1TileView tileView, C1TileViewItem child, Rect rect)
		{
			// No animation on a tile's first arrange, when its rect is unchanged, or when the
			// owner has turned animation off.
			if (child.LastFinalRect == null || child.LastFinalRect == rect || tileView.ShouldAnimate == false)
			{
				return;
			}

			TransformGroup transformGroup = new TransformGroup();
			// Replaces the render transform with scale at child 0 and translate at child 1; the
			// property paths below use these indexes, so their order must not change.
			child.RenderTransform = transformGroup;
			ScaleTransform scaleTransform = new ScaleTransform();
			transformGroup.Children.Add(scaleTransform);
			// Scaling from the top-left keeps the tile's corner fixed while its size moves from
			// the old rect to the new one.
			scaleTransform.CenterX = 0;
			scaleTransform.CenterY = 0;
			TranslateTransform translateTransform = new TranslateTransform();
			transformGroup.Children.Add(translateTransform);

			Duration duration = tileView.AnimationDuration;
			Storyboard storyBoard = new Storyboard();
			storyBoard.Duration = duration;
			Storyboard.SetTarget(storyBoard, child);

			Storyboard translateTransformStoryBoard = new Storyboard();
			storyBoard.Children.Add(translateTransformStoryBoard);
			Storyboard.SetTarget(translateTransformStoryBoard, child);
			translateTransformStoryBoard.Duration = duration;

			// Only From is set, so X runs from the old-minus-new offset back to the base value 0,
			// and the tile slides from its old spot to its new one.
			DoubleAnimation animationX = new DoubleAnimation
			{
				From = child.LastFinalRect.Value.X - rect.X
			};
			Storyboard.SetTargetProperty(animationX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
			translateTransformStoryBoard.Children.Add(animationX);
			animationX.Duration = duration;
			SetEasing(tileView, animationX);

			DoubleAnimation animationY = new DoubleAnimation
			{
				From = child.LastFinalRect.Value.Y - rect.Y
			};
			Storyboard.SetTargetProperty(animationY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
			translateTransformStoryBoard.Children.Add(animationY);
			animationY.Duration = duration;
			SetEasing(tileView, animationY);

			Storyboard scaleTransformStoryBoard = new Storyboard();
			storyBoard.Children.Add(scaleTransformStoryBoard);
			Storyboard.SetTarget(scaleTransformStoryBoard, child);
			scaleTransformStoryBoard.Duration = duration;

			DoubleAnimation scaleAnimationX = new DoubleAnimation
			{
				From = rect.Width == 0 ? 1 : child.LastFinalRect.Value.Width / rect.Width,
				To = 1
			};
			Storyboard.SetTargetProperty(scaleAnimationX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
			scaleTransformStoryBoard.Children.Add(scaleAnimationX);
			scaleAnimationX.Duration = duration;
			SetEasing(tileView, scaleAnimationX);

			DoubleAnimation scaleAnimationY = new DoubleAnimation
			{
				From = rect.Height == 0 ? 1 : child.LastFinalRect.Value.Height / rect.Height,
				To = 1
			};
			Storyboard.SetTargetProperty(scaleAnimationY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
			scaleTransformStoryBoard.Children.Add(scaleAnimationY);
			scaleAnimationY.Duration = duration;
			SetEasing(tileView, scaleAnimationY);

			storyBoard.Begin();
		}

		private static void SetEasing(C1TileView tileView, DoubleAnimation animation)
		{
		}

		private void SetOffset(int offset)
		{
			C1TileView tileView = this.GetItemsOwner();
			// Negative offsets, and any offset when every item already fits, go back to 0; offsets
			// past the end are clamped in MeasureOverride.
			if (offset < 0 || ViewportSize >= tileView.Items.Count)
			{
				offset = 0;
			}
			this.Offset = offset;
			this.InvalidateMeasure();
		}
	}
}
