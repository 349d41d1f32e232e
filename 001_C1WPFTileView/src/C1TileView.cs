using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using C1.Util.Licensing;
using System.Linq.Expressions;
using System.Windows.Interop;

namespace C1.WPF.TileView
{
    /// <summary>
    /// The C1TileView is a control based on ItemsControl which allow to move and 
    /// transform each item to minimized or maximized state.
    /// </summary>
    [LicenseProvider()]
    public class C1TileView : ItemsControl
    {
        internal const float ScaleThreshold = 0.1f;

        internal C1TileViewPanel Panel;
        /// <summary>
        /// UpdateTiledState sets this to true before it changes states.
        /// </summary>
        internal bool ShouldAnimate;
        internal Rect? GrabbedLastRect;
        internal Ranking Ranking = new Ranking();
        internal bool _isLoaded;
        /// <summary>
        /// -1 means no tile is grabbed. OnItemsChanged keeps this index aligned as items are added
        /// or removed.
        /// </summary>
        internal int GrabbedIndex = -1;

        private bool _throwMaximizedItemChanged = true;
        private bool _throwMaximizedIndexChanged = true;

        private void SetCustomDefaultValues()
        {

            // The license check runs from the constructor, before any handlers are attached.
            LicenseHelper.License(typeof(C1TileView), this);

            // Any left-button release over the control ends a drag. It releases capture and marks
            // no tile as grabbed, with -1 meaning none. The handler is attached once per instance
            // and never removed.
            this.MouseLeftButtonUp += (d, e) =>
            {
                this.ReleaseMouseCapture();
                this.GrabbedIndex = -1;
            };

        }

        private void OnAfterApplyTemplate()
        {
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TileViewItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TileViewItem();
        }

        /// <summary>
        /// Later assignments override earlier ones. The precedence, lowest first, is the control's
        /// selector, the control's ItemTemplate, the container's selector, then the container's
        /// ContentTemplate. A selector's result is discarded whenever a fixed template is set at a
        /// later step. The result is null when nothing is set.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            // For an item that is its own container, the selectors receive its Header. For any
            // other item they receive the item itself.
            object data = tileViewItem == item ? tileViewItem.Header : item;
            DataTemplate template = null;

            if (ItemTemplateSelector != null)
            {
                template = ItemTemplateSelector.SelectTemplate(data, tileViewItem);
            }

            if (ItemTemplate != null)
            {
                template = ItemTemplate;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateSelector != null)
                {
                    template = tileViewItem.ContentTemplateSelector.SelectTemplate(data, tileViewItem);
                }

                if (tileViewItem.ContentTemplate != null)
                {
                    template = tileViewItem.ContentTemplate;
                }
            }

            return template;
        }

        /// <summary>
        /// This uses the same precedence as GetItemDataTemplate, applied to the header templates
        /// and selectors.
        /// </summary>
        private DataTemplate GetItemHeaderDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object data = tileViewItem == item ? tileViewItem.Content : item;
            DataTemplate template = null;

            if (ItemTemplateHeaderSelector != null)
            {
                template = ItemTemplateHeaderSelector.SelectTemplate(data, tileViewItem);
            }

            if (ItemTemplateHeader != null)
            {
                template = ItemTemplateHeader;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.HeaderTemplateSelector != null)
                {
                    template = tileViewItem.HeaderTemplateSelector.SelectTemplate(data, tileViewItem);
                }

                if (tileViewItem.HeaderTemplate != null)
                {
                    template = tileViewItem.HeaderTemplate;
                }
            }


            return template;
        }

        /// <summary>
        /// This uses the same precedence, applied to the maximized templates and selectors.
        /// </summary>
        private DataTemplate GetMaximizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object data = tileViewItem == item ? tileViewItem.Content : item;
            DataTemplate template = null;

            if (ItemTemplateMaximizedSelector != null)
            {
                template = ItemTemplateMaximizedSelector.SelectTemplate(data, tileViewItem);
            }

            if (ItemTemplateMaximized != null)
            {
                template = ItemTemplateMaximized;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMaximizedSelector != null)
                {
                    template = tileViewItem.ContentTemplateMaximizedSelector.SelectTemplate(data, tileViewItem);
                }

                if (tileViewItem.ContentTemplateMaximized != null)
                {
                    template = tileViewItem.ContentTemplateMaximized;
                }
            }

            return template;
        }

        /// <summary>
        /// This uses the same precedence, applied to the minimized templates and selectors.
        /// </summary>
        private DataTemplate GetMinimizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object data = tileViewItem == item ? tileViewItem.Content : item;
            DataTemplate template = null;

            if (ItemTemplateMinimizedSelector != null)
            {
                template = ItemTemplateMinimizedSelector.SelectTemplate(data, tileViewItem);
            }

            if (ItemTemplateMinimized != null)
            {
                template = ItemTemplateMinimized;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMinimizedSelector != null)
                {
                    template = tileViewItem.ContentTemplateMinimizedSelector.SelectTemplate(data, tileViewItem);
                }

                if (tileViewItem.ContentTemplateMinimized != null)
                {
                    template = tileViewItem.ContentTemplateMinimized;
                }
            }

            return template;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var tileViewItem = (C1TileViewItem)element;
            tileViewItem.isPrepared = true;
            tileViewItem.TileView = this;
            // Clearing the last layout rect keeps a reused container from animating from a stale
            // position.
            tileViewItem.LastFinalRect = null;

            // A C1TileViewItem placed directly in Items keeps its own content, templates and
            // state. Only generated containers are filled from the data item.
            if (item != tileViewItem)
            {
                tileViewItem.ContentMaximized = item;
                tileViewItem.ContentMinimized = item;

                // A FrameworkElement can have only one visual parent, so an element item is not
                // also used as the Header.
                if (!(item is FrameworkElement))
                {
                    tileViewItem.Header = item;
                }

                tileViewItem.ContentTemplate = this.GetItemDataTemplate(tileViewItem, item);
                tileViewItem.HeaderTemplate = this.GetItemHeaderDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMaximized = this.GetMaximizedItemDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMinimized = this.GetMinimizedItemDataTemplate(tileViewItem, item);

                // This mirrors UpdateTiledState for containers generated later, such as after
                // scrolling or an Add. Those containers get their state here, since
                // UpdateTiledState skips indices that have no container. IndexOf returns the first
                // match, so duplicate items are all compared by the first copy's index.
                if (this.MaximizedIndex == -1)
                {
                    tileViewItem.TiledState = TiledState.Tiled;
                }
                else if (this.MaximizedIndex == this.Items.IndexOf(item))
                {
                    tileViewItem.TiledState = TiledState.Maximized;
                }
                else
                {
                    tileViewItem.TiledState = TiledState.Minimized;
                }

            }

            tileViewItem.UpdatePresenter();
            // Item brushes and borders follow the control's properties, so changing them on the
            // control restyles every prepared container.
            tileViewItem.SetBinding(Control.BackgroundProperty, this, m => m.ItemBackground);
            tileViewItem.SetBinding(Control.ForegroundProperty, this, m => m.ItemForeground);
            tileViewItem.SetBinding(Control.BorderBrushProperty, this, m => m.BorderBrush);
            tileViewItem.SetBinding(Control.BorderThicknessProperty, this, m => m.BorderThickness);
            tileViewItem.SetBinding(C1HeaderedContentControl.HeaderBackgroundProperty, this, m => m.HeaderBackground);
            tileViewItem.SetBinding(C1HeaderedContentControl.HeaderForegroundProperty, this, m => m.HeaderForeground);
            tileViewItem.SetBinding(C1TileViewItem.MouseOverBrushProperty, this, m => m.MouseOverBrush);
            tileViewItem.SetBinding(C1TileViewItem.PressedBrushProperty, this, m => m.PressedBrush);
            tileViewItem.SetBinding(C1TileViewItem.FocusBrushProperty, this, m => m.FocusBrush);
            tileViewItem.TryReCaptureMouse();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var tileViewItem = (C1TileViewItem)element;
            // A cleared container drops its back-reference, so a recycled or removed container
            // holds nothing from this control.
            tileViewItem.isPrepared = false;
            tileViewItem.TileView = null;
        }

        #region	Properties

        /// <summary>
        /// Gets or sets a template used for the header of maximized item in the C1TileView.
        /// </summary>
        public DataTemplateSelector ItemTemplateHeaderSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateHeaderSelectorProperty); }
            set { SetValue(ItemTemplateHeaderSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for maximized item in the C1TileView.
        /// </summary>
        public DataTemplateSelector ItemTemplateMaximizedSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateMaximizedSelectorProperty); }
            set { SetValue(ItemTemplateMaximizedSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for minimized items in the C1TileView.
        /// </summary>
        public DataTemplateSelector ItemTemplateMinimizedSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateMinimizedSelectorProperty); }
            set { SetValue(ItemTemplateMinimizedSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item currently Maximized.
        /// </summary>
        public object MaximizedItem
        {
            get { return GetValue(MaximizedItemProperty); }
            set { SetValue(MaximizedItemProperty, value); }
        }

        /// <summary>
        /// Occurred when MaximizedItem is changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> MaximizedItemChanged;

        private static void OnMaximizedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = e.OldValue;
            // State is updated before the event is raised. As a result, MaximizedIndexChanged,
            // raised from inside this call, reaches handlers before MaximizedItemChanged does.
            c.OnMaximizedItemChanged(oldValue);
            // The event is raised only while _throwMaximizedItemChanged is true. Clearing the flag
            // lets the value change without notifying handlers.
            if (c.MaximizedItemChanged != null && c._throwMaximizedItemChanged)
            {
                c.MaximizedItemChanged(c, new PropertyChangedEventArgs<object> { OldValue = e.OldValue, NewValue = e.NewValue });
            }
        }

        /// <summary>
        /// Gets or sets the index of the item currently Maximized.
        /// </summary>
        public int MaximizedIndex
        {
            get { return (int)GetValue(MaximizedIndexProperty); }
            set { SetValue(MaximizedIndexProperty, value); }
        }

        /// <summary>
        /// Occurred when MaximizedIndex is changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> MaximizedIndexChanged;

        private static void OnMaximizedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (int)e.OldValue;
            // As with MaximizedItem, the nested MaximizedItem change is handled and raised before
            // this event.
            c.OnMaximizedIndexChanged(oldValue);
            // The event is raised only while _throwMaximizedIndexChanged is true.
            if (c.MaximizedIndexChanged != null && c._throwMaximizedIndexChanged)
            {
                c.MaximizedIndexChanged(c, new PropertyChangedEventArgs<int> { OldValue = (int)e.OldValue, NewValue = (int)e.NewValue });
            }
        }
       

        /// <summary>
        /// Gets or sets the background brush for the items of C1TileView.
        /// </summary>
        public Brush ItemBackground
        {
            get { return (Brush)GetValue(ItemBackgroundProperty); }
            set { SetValue(ItemBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush for the items of C1TileView.
        /// </summary>
        public Brush ItemForeground
        {
            get { return (Brush)GetValue(ItemForegroundProperty); }
            set { SetValue(ItemForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background brush for the headers of C1TileViewItem.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush for headers of C1TileViewItem.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }


        /// <summary>
        /// Gets or sets the scrollbar visibility of C1TileView.
        /// </summary>
        public ScrollBarVisibility ScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        private static void OnScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (ScrollBarVisibility)e.OldValue;
            c.OnScrollBarVisibilityChanged(oldValue);
        }

        private void OnScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
        {
            // Before a panel is attached there is nothing to re-measure. The first measure picks
            // up the current value anyway.
            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the side of C1TileView where minimized items are placed.
        /// </summary>  
        public Dock MinimizedItemsPosition
        {
            get { return (Dock)GetValue(MinimizedItemsPositionProperty); }
            set { SetValue(MinimizedItemsPositionProperty, value); }
        }

        private static void OnMinimizedItemsPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (Dock)e.OldValue;
            c.OnMinimizedItemsPositionChanged(oldValue);
        }

        private void OnMinimizedItemsPositionChanged(Dock oldValue)
        {
            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the style of C1TileView's scrollbar..
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        private static void OnScrollBarStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (Style)e.OldValue;
            c.OnScrollBarStyleChanged(oldValue);
        }

        private void OnScrollBarStyleChanged(Style oldValue)
        {
            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the duration of animations in the C1TileView.
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get { return (TimeSpan)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of columns of tiles on the screen, overriding the default. The value must be 0 or greater. 
        /// By default, zero, the number of columns is calculated automatically. If the Columns property is not zero, 
        /// the C1TileView will have columns correspondent to the value.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static void OnColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (int)e.OldValue;
            c.OnColumnsChanged(oldValue);
        }

        private void OnColumnsChanged(int oldValue)
        {
            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the number of rows of tiles on the screen, overriding the default. The value must be 0 or greater. 
        /// By default, zero, the number of rows is calculated automatically. If the Rows property is not zero, 
        /// the C1TileView will have rows correspondent to the value.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        private static void OnRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TileView;
            var oldValue = (int)e.OldValue;
            c.OnRowsChanged(oldValue);
        }

        private void OnRowsChanged(int oldValue)
        {
            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the template for maximized item in the C1TileView.
        /// </summary>
        public DataTemplate ItemTemplateMaximized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMaximizedProperty); }
            set { SetValue(ItemTemplateMaximizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for minimized items in the C1TileView.
        /// </summary>
        public DataTemplate ItemTemplateMinimized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMinimizedProperty); }
            set { SetValue(ItemTemplateMinimizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template used for the header of maximized item in the C1TileView.
        /// </summary>
        public DataTemplate ItemTemplateHeader
        {
            get { return (DataTemplate)GetValue(ItemTemplateHeaderProperty); }
            set { SetValue(ItemTemplateHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the items of C1TileView can be reordered using drag-and-drop.
        /// </summary>
        public bool CanUserReorder
        {
            get { return (bool)GetValue(CanUserReorderProperty); }
            set { SetValue(CanUserReorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an item dropping on the target item can swap those items in source collection.
        /// </summary>
        public bool UpdateSourceCollection
        {
            get { return (bool)GetValue(UpdateSourceCollectionProperty); }
            set { SetValue(UpdateSourceCollectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush used to paint items when they are moused over. 
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush used to paint items when they are pressed. 
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush used as background of the maximized item buttons.
        /// </summary>
        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush used as foreground of the maximized item buttons.
        /// </summary>
        public Brush ButtonForeground
        {
            get { return (Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush used as items's border when the item is focused.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        #endregion
        #region	Dependency Properties

        /// <summary>
        /// Identifies the ItemTemplateHeaderSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateHeaderSelectorProperty =
                DependencyProperty.Register("ItemTemplateHeaderSelector", typeof(DataTemplateSelector),
                    typeof(C1TileView), new UIPropertyMetadata(null));


        /// <summary>
        /// Identifies the ItemTemplateMaximizedSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMaximizedSelectorProperty =
                DependencyProperty.Register("ItemTemplateMaximizedSelector", typeof(DataTemplateSelector),
                    typeof(C1TileView), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemTemplateMinimizedSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMinimizedSelectorProperty =
                DependencyProperty.Register("ItemTemplateMinimizedSelector", typeof(DataTemplateSelector),
                    typeof(C1TileView), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the MaximizedItem dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedItemProperty =
                DependencyProperty.Register("MaximizedItem", typeof(object),
                    typeof(C1TileView), new PropertyMetadata(OnMaximizedItemPropertyChanged));


        /// <summary>
        /// Identifies the MaximizedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedIndexProperty =
                DependencyProperty.Register("MaximizedIndex", typeof(int),
                    typeof(C1TileView), new PropertyMetadata(-1, OnMaximizedIndexPropertyChanged));

        /// <summary>
        /// Identifies the ItemBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
                DependencyProperty.Register("ItemBackground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ItemForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemForegroundProperty =
                DependencyProperty.Register("ItemForeground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
                DependencyProperty.Register("HeaderBackground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
                DependencyProperty.Register("HeaderForeground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// The default is Auto. Changing the value re-measures the panel.
        /// </summary>
        public static readonly DependencyProperty ScrollBarVisibilityProperty =
                DependencyProperty.Register("ScrollBarVisibility", typeof(ScrollBarVisibility),
                    typeof(C1TileView), new PropertyMetadata(ScrollBarVisibility.Auto, OnScrollBarVisibilityPropertyChanged));


        /// <summary>
        /// The default is Dock.Left. Changing the value re-measures the panel.
        /// </summary>
        public static readonly DependencyProperty MinimizedItemsPositionProperty =
                DependencyProperty.Register("MinimizedItemsPosition", typeof(Dock),
                    typeof(C1TileView), new PropertyMetadata(Dock.Left, OnMinimizedItemsPositionPropertyChanged));

        /// <summary>
        /// Changing the style re-measures the panel.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
                DependencyProperty.Register("ScrollBarStyle", typeof(Style),
                    typeof(C1TileView), new PropertyMetadata(OnScrollBarStylePropertyChanged));

        /// <summary>
        /// Identifies the AnimationDuration dependency property.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty =
                DependencyProperty.Register("AnimationDuration", typeof(TimeSpan),
                    typeof(C1TileView), new PropertyMetadata(TimeSpan.FromSeconds(1.0 / 3.0)));

        /// <summary>
        /// Identifies the Columns dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
                DependencyProperty.Register("Columns", typeof(int),
                    typeof(C1TileView), new PropertyMetadata(0, OnColumnsPropertyChanged));

        /// <summary>
        /// Identifies the Rows dependency property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
                DependencyProperty.Register("Rows", typeof(int),
                    typeof(C1TileView), new PropertyMetadata(0, OnRowsPropertyChanged));


        /// <summary>
        /// Identifies the ItemTemplateMaximized dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMaximizedProperty =
                DependencyProperty.Register("ItemTemplateMaximized", typeof(DataTemplate),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ItemTemplateMinimized dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMinimizedProperty =
                DependencyProperty.Register("ItemTemplateMinimized", typeof(DataTemplate),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ItemTemplateHeader dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateHeaderProperty =
                DependencyProperty.Register("ItemTemplateHeader", typeof(DataTemplate),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the CanUserReorder dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserReorderProperty =
                DependencyProperty.Register("CanUserReorder", typeof(bool),
                    typeof(C1TileView), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the UpdateSourceCollection dependency property.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceCollectionProperty =
                DependencyProperty.Register("UpdateSourceCollection", typeof(bool),
                    typeof(C1TileView), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
                DependencyProperty.Register("MouseOverBrush", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the PressedBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
                DependencyProperty.Register("PressedBrush", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ButtonBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
                DependencyProperty.Register("ButtonBackground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ButtonForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty =
                DependencyProperty.Register("ButtonForeground", typeof(Brush),
                    typeof(C1TileView), null);

        /// <summary>
        /// Identifies the FocusBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
                DependencyProperty.Register("FocusBrush", typeof(Brush),
                    typeof(C1TileView), null);


        #endregion Dependency Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileView"/>.
        /// </summary>
        public C1TileView()
        {
            // The default style is looked up by this exact type, so a derived class gets this
            // style unless it sets its own key.
            this.DefaultStyleKey = typeof(C1TileView);
            this.SetCustomDefaultValues();

        }

        #region	Public Methods

        /// <summary>
        /// When overridden, enables derived classes to track the current value of 
        /// the TemplatePart when it is explicitly changed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string validationResult = String.Empty;

            base.OnApplyTemplate();

            // The control is marked loaded after the base template is applied. It is cleared again
            // only if template validation reports an error.
            this._isLoaded = true;

            if (!string.IsNullOrEmpty(validationResult))
            {
                this._isLoaded = false;

                if (Template == null)
                {
                    return;
                }

                // At design time a bad template is tolerated instead of throwing, so the designer
                // can still render.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1TileView.\nDetails: {0}", validationResult));
                }
            }
            else
            {

                this.OnAfterApplyTemplate();
            }

        }

        #endregion	Public Methods

        #region	Helpers
        private void UpdateTiledState()
        {
            // The flag is set before any state changes, so the resulting layout pass sees it.
            ShouldAnimate = true;
            for (int i = 0; i < Items.Count; i++)
            {
                // This returns null for an item whose container has not been generated. Such an
                // item gets its state in PrepareContainerForItemOverride instead.
                var item = TileViewItemFromIndex(i);
                if (item != null)
                {
                    // -1 means all tiles are shown tiled. Otherwise exactly the tile at
                    // MaximizedIndex is maximized and every other tile is minimized.
                    if (this.MaximizedIndex == -1)
                    {
                        item.TiledState = TiledState.Tiled;
                    }
                    else if (this.MaximizedIndex == i)
                    {
                        item.TiledState = TiledState.Maximized;
                    }
                    else
                    {
                        item.TiledState = TiledState.Minimized;
                    }
                }
            }
        }

        private void OnMaximizedItemChanged(object oldValue)
        {
            // IndexOf gives -1 for null or for an object that is not in Items. With duplicates it
            // gives the first match, so the first copy is the one maximized.
            this.MaximizedIndex = this.Items.IndexOf(this.MaximizedItem);
            UpdateTiledState();
        }

        private void OnMaximizedIndexChanged(int oldValue)
        {
            // An out-of-range index is normalised to -1 with no maximized item. Setting these
            // properties inside their own callbacks re-enters them. The recursion stops because a
            // dependency property only calls back when its value actually changes.
            if (MaximizedIndex < 0 || this.Items.Count <= this.MaximizedIndex)
            {
                this.MaximizedIndex = -1;
                this.MaximizedItem = null;
            }
            else
            {
                // When the item at this index is already MaximizedItem, no further callback fires.
                // Otherwise OnMaximizedItemChanged runs and computes the same index again.
                this.MaximizedItem = Items[this.MaximizedIndex];
            }
            UpdateTiledState();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // This re-syncs the index to where MaximizedItem now sits, or -1 if it was removed.
            // Setting it runs OnMaximizedIndexChanged, which may clear MaximizedItem and retile
            // everything before the rest of this method runs.
            this.MaximizedIndex = this.Items.IndexOf(this.MaximizedItem);

            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as C1TileViewItem;
                // Any container that is already in the Maximized state overrides the index just
                // taken from MaximizedItem. If several containers are Maximized, the one with the
                // highest index wins.
                if (item != null && item.TiledState == TiledState.Maximized)
                {
                    this.MaximizedIndex = i;
                }
            }

            // If there is no Maximized item, that means all the items have to be Tiled
            // This especially applies to the case when a collection clear the TileViews items and then adds some anew
            if (this.MaximizedIndex == -1)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i] as C1TileViewItem;
                    if (item != null)
                    {
                        item.TiledState = TiledState.Tiled;
                    }
                }
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The grabbed tile moves down when items are inserted at or before it. For
                    // example, inserting 2 items at index 3 while index 5 is grabbed makes the
                    // grab index 7.
                    if (GrabbedIndex != -1 && e.NewStartingIndex <= GrabbedIndex)
                    {
                        GrabbedIndex += e.NewItems.Count;
                    }

                    Ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Removing the grabbed item clears the grab. Removing items only before it
                    // shifts the grab back by the removed count. For example, removing 2 items at
                    // index 1 while index 5 is grabbed makes it 3.
                    if (GrabbedIndex != -1 && e.OldStartingIndex <= GrabbedIndex)
                    {
                        if (GrabbedIndex < e.OldStartingIndex + e.OldItems.Count)
                        {
                            GrabbedIndex = -1;
                        }
                        else
                        {
                            GrabbedIndex -= e.OldItems.Count;
                        }
                    }
                    Ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);

                    if (this.Panel != null)
                    {
                        // This looks for the first panel child, from index 1 on, that no longer
                        // matches any current container. It then removes OldItems.Count children
                        // starting there, so the removed containers are taken to be contiguous in
                        // the panel.
                        for (int i = 1; i < Panel.Children.Count; i++)
                        {
                            var found = false;
                            for (int j = 0; j < Items.Count; j++)
                            {
                                var item = (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(j);
                                if (item == (C1TileViewItem)this.Panel.Children[i])
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                this.Panel.RemoveInternalChildRange(i, e.OldItems.Count);
                                break;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a Reset the old indices mean nothing. The grab is dropped and Ranking
                    // is rebuilt for the new item count.
                    GrabbedIndex = -1;
                    Ranking.OnReset(Items.Count);
                    break;
                
                // After a Replace or Move the grabbed position cannot be mapped to a new index, so
                // the grab is dropped.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    GrabbedIndex = -1;
                    break;
            }
            // This runs after the grab index and Ranking are adjusted, so the state update and the
            // next measure see the new indices.
            UpdateTiledState();

            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        #endregion	Helpers


        /// <summary>
        /// This returns null when the item is not its own container and the generator has none for
        /// it.
        /// </summary>
        internal C1TileViewItem TileViewItemFromItem(object item)
        {
            // If the item is also an item container, return it.
            var c1tileviewitem = item as C1TileViewItem;
            if (c1tileviewitem != null)
            {
                return c1tileviewitem;
            }

            return (C1TileViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        /// <summary>
        /// The index must be in the range 0 to Items.Count - 1, because Items[index] is read first.
        /// An item that is its own container is returned directly. Otherwise the generator may
        /// return null when no container exists yet.
        /// </summary>
        internal C1TileViewItem TileViewItemFromIndex(int index)
        {
            // If the item is also an item container, return it.
            var c1tileviewitem = Items[index] as C1TileViewItem;
            if (c1tileviewitem != null)
            {
                return c1tileviewitem;
            }

            return (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(index);
        }

        /// <summary>
        /// The method first looks the container up as an item in Items, then as a generated
        /// container. It returns -1 for null, or when neither lookup finds it.
        /// </summary>
        internal int IndexFromTileViewItem(C1TileViewItem item)
        {
            if (item == null)
            {
                return -1;
            }

            var index = this.Items.IndexOf(item);
            if (index != -1)
            {
                return index;
            }

            return ItemContainerGenerator.IndexFromContainer(item);
        }

    }
}
