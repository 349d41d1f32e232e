/*
 * Tile control whose TiledState (Tiled, Maximized or Minimized) picks what its Presenter part
 * shows, drives its visual states and tells the owning TileView which item is maximized.
 * OnApplyTemplate finds the template parts, and UpdatePresenter does nothing until the Presenter
 * part is found. The Header part gets a mouse helper: a double-click toggles maximize, and
 * dragging records the grabbed index on the TileView. When a drag crosses another tile's last
 * arranged rect, the tiles are reordered either through the view's ranking or by moving the data
 * item in the source list. The TileView field, LastFinalRect, GrabbedIndex and GrabbedLastRect are
 * the state shared with the view during a drag. StringToObjectConverter lets an empty string in
 * XAML clear the per-state content properties.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF.TileView
{
  /// <summary>
  /// The tiled state of a <see cref="C1TileViewItem"/>.
  /// </summary>
  /// <remarks>
  /// This enumeration is specific to Wpf
  /// </remarks>
  public enum TiledState
  {
    /// <summary>
    /// Represents the tiled state.
    /// </summary>
    Tiled,
    /// <summary>
    /// Represents the maximized state.
    /// </summary>
    Maximized,
    /// <summary>
    /// Represents the minimized state.
    /// </summary>
    Minimized
  }
  /// <summary>
  /// Represents an individual item of a <see cref="C1TileView"/>.
  /// </summary>
  /// <remarks>
  /// This control is specific to Wpf
  /// </remarks>
[TemplateVisualState(Name = "Tiled", GroupName = "TiledStates")]
[TemplateVisualState(Name = "Minimized", GroupName = "TiledStates")]
[TemplatePart(Name = C1TileViewItem.HeaderElementName, Type = typeof(FrameworkElement))]
[TemplateVisualState(Name = "Maximized", GroupName = "TiledStates")]
[TemplatePart(Name = C1TileViewItem.PresenterElementName, Type = typeof(ContentPresenter))]
[TemplatePart(Name = C1TileViewItem.StateButtonElementName, Type = typeof(ButtonBase))]
  public class C1TileViewItem : C1HeaderedContentControl
  {
    #region constant

    /// <summary>
    /// Template part names looked up in OnApplyTemplate; Presenter is required, while StateButton
    /// and Header are optional.
    /// </summary>
    internal const string PresenterElementName = "Presenter";
    internal const string StateButtonElementName = "StateButton";
    internal const string HeaderElementName = "Header";

    #endregion constant

    #region fields

    /// <summary>
    /// Area of this item in TileView.Panel coordinates; a drag compares the pointer with it, and
    /// items whose value is null are never drop targets.
    /// </summary>
    internal Rect? LastFinalRect;
    internal double Offset;
    internal bool isPrepared;
    /// <summary>
    /// Created only when the template has a Header part; while it is null, TryReCaptureMouse
    /// returns at once and no drag or double-click handling exists.
    /// </summary>
    internal C1MouseHelper headerMouseHelper;
    /// <summary>
    /// Owning view; while it is null, the state-change and drag handlers return early and the item
    /// acts on its own.
    /// </summary>
    internal C1TileView TileView;

    #endregion fields

    #region ctor

    /// <summary>
    /// Initializes a new instance of the C1TileViewItem class.
    /// </summary>
    public C1TileViewItem()
    {
      DefaultStyleKey = typeof(C1TileViewItem);
      // Sets the visual state without transitions once loaded, so a new item shows its current
      // state at once instead of animating into it.
      Loaded += delegate
      {
        ChangeVisualStateTiled(false);
      };
      // Binding in the constructor makes HeaderFontFamily follow this control's own FontFamily
      // unless it is set locally.
      SetCustomDefaultValues();
    }

    #endregion ctor

    #region properties

    /// <summary>
    /// Gets or sets a template selector that returns a datatemplate for the <see cref="C1HeaderedContentControl.Header"/>.
    /// </summary>
    public DataTemplateSelector HeaderTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
      set { SetValue(HeaderTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets a template selector that determines <see cref="ContentMaximized"/>.
    /// </summary>
    public DataTemplateSelector ContentTemplateMaximizedSelector
    {
      get { return (DataTemplateSelector)GetValue(ContentTemplateMaximizedSelectorProperty); }
      set { SetValue(ContentTemplateMaximizedSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets a template selector that determines <see cref="ContentMinimized"/>.
    /// </summary>
    public DataTemplateSelector ContentTemplateMinimizedSelector
    {
      get { return (DataTemplateSelector)GetValue(ContentTemplateMinimizedSelectorProperty); }
      set { SetValue(ContentTemplateMinimizedSelectorProperty, value); }
    }

    #endregion properties

    #region methods

    #region internal

    /// <summary>
    /// Runs when the header part is wired up. If the TileView marks this item's index as grabbed,
    /// it takes mouse capture back from the view, so a drag survives the container being rebuilt
    /// after a source-list move.
    /// </summary>
    internal void TryReCaptureMouse()
    {
      if (headerMouseHelper == null)
      {
        return;
      }

      if (TileView == null)
      {
        return;
      }

      if (TileView.GrabbedIndex == TileView.IndexFromTileViewItem(this))
      {
        // The view gives up capture first so the header helper can take it.
        TileView.ReleaseMouseCapture();
        if (headerMouseHelper.TryCaptureMouse(null))
        {
          // On success, the rect saved before the move becomes this item's area, so hit tests
          // continue to skip it as a target until it is arranged again.
          LastFinalRect = TileView.GrabbedLastRect;
        }
        else
        {
          // If capture fails, the drag ends and -1 marks that no item is grabbed.
          TileView.GrabbedIndex = -1;
        }
      }
    }

    /// <summary>
    /// Picks content and template from TiledState, falling back to Content and ContentTemplate.
    /// Example: Minimized, with ContentMinimized null and ContentTemplateMinimized set, shows
    /// Content with the minimized template.
    /// </summary>
    internal void UpdatePresenter()
    {
      if (_elementPresenter == null)
      {
        return;
      }

      object content = null;
      DataTemplate datatemplate = null;

      switch (TiledState)
      {
        case TiledState.Tiled:
          content = Content;
          datatemplate = ContentTemplate;
          break;
        case TiledState.Maximized:
          content = ContentMaximized ?? Content;
          datatemplate = ContentTemplateMaximized ?? ContentTemplate;
          break;
        case TiledState.Minimized:
          content = ContentMinimized ?? Content;
          datatemplate = ContentTemplateMinimized ?? ContentTemplate;
          break;
      }

      // Each value is assigned only when it differs, so an unchanged content or template is not
      // set on the presenter again.
      if (_elementPresenter.Content != content)
      {
        _elementPresenter.Content = content;
      }

      if (_elementPresenter.ContentTemplate != datatemplate)
      {
        _elementPresenter.ContentTemplate = datatemplate;
      }
    }

    #endregion internal

    #region private

    private void SetCustomDefaultValues()
    {
      Binding fontBinding = new Binding("FontFamily")
      {
        Source = this
      };
      SetBinding(HeaderFontFamilyProperty, fontBinding);
    }

    /// <summary>
    /// Toggle: Maximized goes to Tiled; both Tiled and Minimized go to Maximized.
    /// </summary>
    private void InitializeStateButtonPart()
    {
      _elementStateButton.Click += delegate
      {
        if (TiledState == TiledState.Maximized)
        {
          TiledState = TiledState.Tiled;
        }
        else
        {
          TiledState = TiledState.Maximized;
        }
      };
    }

    private void InitializeHeaderPart()
    {
      headerMouseHelper = new C1MouseHelper(_elementHeader);
      // Double-click on the header uses the same toggle as the state button.
      headerMouseHelper.MouseDoubleClick += delegate
      {
        if (TiledState == TiledState.Maximized)
        {
          TiledState = TiledState.Tiled;
        }
        else
        {
          TiledState = TiledState.Maximized;
        }
      };
      // Drag start stores this item's index as GrabbedIndex; drag end resets it to -1.
      headerMouseHelper.MouseDragStart += delegate
      {
        if (TileView == null)
        {
          return;
        }

        int index = TileView.IndexFromTileViewItem(this);
        TileView.GrabbedIndex = index;
      };
      headerMouseHelper.MouseDragEnd += delegate
      {
        if (TileView == null)
        {
          return;
        }

        TileView.GrabbedIndex = -1;
      };
      // A drag reorders only when the view allows it, the dragged item is not the maximized one
      // and the panel exists.
      headerMouseHelper.MouseDragMove += delegate(object s, MouseDragEventArgs e)
      {
        if (TileView == null)
        {
          return;
        }

        if (!TileView.CanUserReorder)
        {
          return;
        }

        int index = TileView.IndexFromTileViewItem(this);
        if (index == TileView.MaximizedIndex)
        {
          return;
        }

        if (TileView.Panel == null)
        {
          return;
        }

        #region check whether in panel
        // The pointer is hit tested at root coordinates, and nothing moves unless the panel is
        // among the hit elements, so dragging outside the panel is ignored.
        Point rootPoint = e.GetPosition(null);
        IList listForUpdate = GetListForUpdate();

        bool inPanel = false;
        foreach (UIElement ue in TileView.HitTestProjectionWorkaround(rootPoint))
        {
          if (ue == TileView.Panel)
          {
            inPanel = true;
            break;
          }
        }
        if (!inPanel)
        {
          return;
        }
        #endregion check  whether in panel

        // The first other tile whose LastFinalRect contains the pointer, in panel coordinates,
        // becomes the drop target; the loop returns after handling it.
        Point panelPoint = e.GetPosition(TileView.Panel);
        foreach (UIElement ce in TileView.Panel.Children)
        {
          var tv = ce as C1TileViewItem;
          if (tv == null)
          {
            continue;
          }

          if (tv == this)
          {
            continue;
          }

          if (!tv.LastFinalRect.HasValue)
          {
            continue;
          }

          if (tv.LastFinalRect.Value.Contains(panelPoint))
          {
            //item is to be moved into an new position.
            var dropIndex = TileView.IndexFromTileViewItem(tv);
            // A maximized tile is never a drop target.
            if (dropIndex == TileView.MaximizedIndex)
            {
              return;
            }

            TileView.ShouldAnimate = true;
            // With no writable list, the move is virtual: Ranking reorders the positions and the
            // panel is measured again, while Items stays as it is.
            if (listForUpdate == null)
            {
              TileView.Ranking.VirtualMove(index, dropIndex);
              TileView.Panel.InvalidateMeasure();
            }
            else
            {
              // The data item is read before removal. Capture moves from the header to the view
              // because this container may be replaced when the list changes.
              object movedataobject = TileView.Items[index];
              //before update so mouse will be released before removed.
              headerMouseHelper.ReleaseMouseCapture();
              TileView.TryCaptureMouse();
              // The view is kept in a local so the grab state is written to the same view after
              // the list update.
              C1TileView tilevw = TileView;

              // Remove then insert: moving index 1 to 3 in [a,b,c,d,e] gives [a,c,d] and then
              // [a,c,d,b,e], so b ends at index 3, which becomes GrabbedIndex.
              listForUpdate.RemoveAt(index);
              listForUpdate.Insert(dropIndex, movedataobject);

              tilevw.GrabbedIndex = dropIndex;
              // The saved rect lets the container at the new index take over the drag in
              // TryReCaptureMouse.
              tilevw.GrabbedLastRect = LastFinalRect;
            }
            return;
          }
        }
      };
      //recapture mouse if item rearranged.

      TryReCaptureMouse();
    }

    /// <summary>
    /// Returns the list a drag should edit, or null to use a virtual move. It returns null if
    /// UpdateSourceCollection is off and Items when there is no ItemsSource. An ItemsSource is used
    /// only when it is an IList that raises change notifications and is neither fixed-size nor
    /// read-only.
    /// </summary>
    private IList GetListForUpdate()
    {
      IList listForUpdate = null;
      if (!TileView.UpdateSourceCollection)
      {
        listForUpdate = null;
      }
      else if (TileView.ItemsSource == null)
      {
        listForUpdate = TileView.Items;
      }
      else
      {
        listForUpdate = (TileView.ItemsSource as IList);
        if (listForUpdate != null)
        {
          if (!(listForUpdate is INotifyCollectionChanged))
          {
            listForUpdate = null;
          }
          else if (listForUpdate.IsFixedSize)
          {
            listForUpdate = null;
          }
          else if (listForUpdate.IsReadOnly)
          {
            listForUpdate = null;
          }
        }
      }
      return listForUpdate;
    }


    private void OnAfterApplyTemplate()
    {
      UpdatePresenter();
    }

    private void OnHeaderChanged(object oldValue)
    {
    }

    /// <summary>
    /// Maps the new state onto TileView.MaximizedItem, using the data item for this container.
    /// Items not in the view's Items are ignored. Afterwards the presenter is refreshed and the
    /// panel measured again.
    /// </summary>
    private void OnTiledStateChanged(object oldValue)
    {
      if (TileView == null)
      {
        return;
      }

      object targetObj = TileView.ItemContainerGenerator.ItemFromContainer(this);
      if (!TileView.Items.Contains(targetObj))
      {
        return;
      }

      switch (TiledState)
      {
        case TiledState.Tiled:
          // Returning to Tiled clears MaximizedItem whichever item held it.
          TileView.MaximizedItem = null;
          break;
        case TiledState.Maximized:
          TileView.MaximizedItem = targetObj;
          break;
        case TiledState.Minimized:
          // Minimizing clears MaximizedItem only when this item held it or none did; another
          // item's maximized state is left alone.
          if ((TileView.MaximizedItem == targetObj) || (TileView.MaximizedItem == null))
          {
            //focus is in minimized item.
            TileView.MaximizedItem = null;
          }
          break;
      }

      UpdatePresenter();
      if (TileView.Panel != null)
      {
        TileView.Panel.InvalidateMeasure();
      }
    }

    private void OnContentMaximizedChanged(object oldValue)
    {
      UpdatePresenter();
    }

    private void OnContentMinimizedChanged(object oldValue)
    {
      UpdatePresenter();
    }

    private void OnContentTemplateMaximizedChanged(DataTemplate oldValue)
    {
      UpdatePresenter();
    }

    private void OnContentTemplateMinimizedChanged(DataTemplate oldValue)
    {
      UpdatePresenter();
    }

    #endregion private

    #endregion methods

    /// <summary>
    /// Template parts found in OnApplyTemplate; _isLoaded is reset to false when any part check
    /// reports an error.
    /// </summary>
    internal ContentPresenter _elementPresenter;
    internal ButtonBase _elementStateButton;
    internal FrameworkElement _elementHeader;
    internal bool _isLoaded;

    #region OnApplyTemplate and related

    /// <summary>
    /// Called when the template is applied to the control instance
    /// (see OnApplyTemplate override).
    /// </summary>
    public override void OnApplyTemplate()
    {
      // VerifyTemplateChild appends to this text for each part that fails its check.
      var errors = string.Empty;

      base.OnApplyTemplate();

      _isLoaded = true;

      _elementPresenter = GetTemplateChild<ContentPresenter>(PresenterElementName, true, ref errors);
      _elementStateButton = GetTemplateChild<ButtonBase>(StateButtonElementName, false, ref errors);
      if (_elementStateButton != null)
      {
        InitializeStateButtonPart();
      }
      _elementHeader = GetTemplateChild<FrameworkElement>(HeaderElementName, false, ref errors);
      if (_elementHeader != null)
      {
        InitializeHeaderPart();
      }

      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;

        // With no template at all, part errors are ignored and nothing is thrown.
        if (Template == null)
        {
          // ignore template checks if not set and issue no exceptions
          // It should be because this control should not be necessary
          // to use a template
          return;
        }

        // Outside design mode a failed part check throws and lists every error; in design mode it
        // is tolerated.
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(
            string.Format(
              CultureInfo.InvariantCulture,
              "Template cannot be applied to C1TileViewItem.\nDetails: {0}",
              errors));
        }
      }
      else
      {
        // Only after all checks pass is the state applied without animation and the presenter
        // filled.
        ChangeVisualStateTiled(false);
        OnAfterApplyTemplate();
      }
    }

    /// <summary>
    /// Looks up a named part, has ApplyTemplateHelper check it against T and the required flag, and
    /// returns it cast to T, which is null when it is missing or of another type.
    /// </summary>
    private T GetTemplateChild<T>(string childName, bool required, ref string errors)
      where T : class
    {
      DependencyObject child = GetTemplateChild(childName);

      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

      return child as T;
    }

    /// <summary>
    /// Same check for an entry in a root element's Resources, reported as a resource rather than a
    /// template part.
    /// </summary>
    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
      where T : class
    {
      object resource = root.Resources[resourceName];

      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }

    #endregion OnApplyTemplate and related

    #region VisualState management

    /// <summary>
    /// Updates the visual state.
    /// </summary>
    /// <param name="useTransitions">True to use animated-transitions; false to skip animations.</param>
    protected void ChangeVisualStateTiled(bool useTransitions)
    {
      // The three checks exclude one another, so exactly one state is entered; the names match the
      // TemplateVisualState attributes on the class.
      if (TiledState == TiledState.Tiled)
      {
        VisualStateHelper.GoToState(this, "Tiled", useTransitions);
      }
      if (TiledState == TiledState.Maximized)
      {
        VisualStateHelper.GoToState(this, "Maximized", useTransitions);
      }
      if (TiledState == TiledState.Minimized)
      {
        VisualStateHelper.GoToState(this, "Minimized", useTransitions);
      }
    }

    #endregion VisualState management

    #region dependency properties

    #region TiledState

    /// <summary>
    /// Changing this runs OnTiledStateChanged and then an animated visual state change.
    /// </summary>
    public TiledState TiledState
    {
      get { return (TiledState)GetValue(TiledStateProperty); }
      set { SetValue(TiledStateProperty, value); }
    }

    /// <summary>
    /// Defaults to Tiled, so a new item shows its plain Content and ContentTemplate.
    /// </summary>
    public static readonly DependencyProperty TiledStateProperty =
        DependencyProperty.Register("TiledState",
                                    typeof(TiledState),
                                    typeof(C1TileViewItem),
                                    new PropertyMetadata(TiledState.Tiled, OnTiledStatePropertyChanged));

    /// <summary>
    /// State logic runs before the visual transition, with animation on, unlike the transitions
    /// done on load and on template apply.
    /// </summary>
    private static void OnTiledStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tvItem = d as C1TileViewItem;
      var oldValue = (TiledState)e.OldValue;
      tvItem.OnTiledStateChanged(oldValue);
      tvItem.ChangeVisualStateTiled(true);
    }

    #endregion TiledState

    #region ContentMaximized

    /// <summary>
    /// The converter lets an empty string in XAML mean null, so the item falls back to Content.
    /// </summary>
    [TypeConverter(typeof(StringToObjectConverter))]
    public object ContentMaximized
    {
      get { return GetValue(ContentMaximizedProperty); }
      set { SetValue(ContentMaximizedProperty, value); }
    }

    /// <summary>
    /// No default is given, so the value starts null and Maximized shows Content until it is set.
    /// </summary>
    public static readonly DependencyProperty ContentMaximizedProperty =
        DependencyProperty.Register("ContentMaximized",
                                    typeof(object),
                                    typeof(C1TileViewItem),
                                    new PropertyMetadata(OnContentMaximizedPropertyChanged));

    private static void OnContentMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tvItem = d as C1TileViewItem;
      var oldValue = e.OldValue;
      tvItem.OnContentMaximizedChanged(oldValue);
    }

    #endregion ContentMaximized

    #region ContentMinimized

    [TypeConverter(typeof(StringToObjectConverter))]
    public object ContentMinimized
    {
      get { return GetValue(ContentMinimizedProperty); }
      set { SetValue(ContentMinimizedProperty, value); }
    }

    /// <summary>
    /// Starts null as well; any change refreshes the presenter.
    /// </summary>
    public static readonly DependencyProperty ContentMinimizedProperty =
        DependencyProperty.Register("ContentMinimized",
                                    typeof(object),
                                    typeof(C1TileViewItem),
                                    new PropertyMetadata(OnContentMinimizedPropertyChanged));
    private static void OnContentMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tvItem = d as C1TileViewItem;
      var oldValue = e.OldValue;
      tvItem.OnContentMinimizedChanged(oldValue);
    }


    #endregion ContentMinimized

    #region ContentTemplateMaximized

    public DataTemplate ContentTemplateMaximized
    {
      get { return (DataTemplate)GetValue(ContentTemplateMaximizedProperty); }
      set { SetValue(ContentTemplateMaximizedProperty, value); }
    }

    /// <summary>
    /// When null, Maximized uses ContentTemplate.
    /// </summary>
    public static readonly DependencyProperty ContentTemplateMaximizedProperty =
        DependencyProperty.Register("ContentTemplateMaximized",
                                    typeof(DataTemplate),
                                    typeof(C1TileViewItem),
                                    new PropertyMetadata(OnContentTemplateMaximizedPropertyChanged));
    private static void OnContentTemplateMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tvItem = d as C1TileViewItem;
      var oldValue = (DataTemplate)e.OldValue;
      tvItem.OnContentTemplateMaximizedChanged(oldValue);
    }

    #endregion ContentTemplateMaximized

    #region ContentTemplateMinimized

    public DataTemplate ContentTemplateMinimized
    {
      get { return (DataTemplate)GetValue(ContentTemplateMinimizedProperty); }
      set { SetValue(ContentTemplateMinimizedProperty, value); }
    }

    /// <summary>
    /// When null, Minimized uses ContentTemplate.
    /// </summary>
    public static readonly DependencyProperty ContentTemplateMinimizedProperty =
        DependencyProperty.Register("ContentTemplateMinimized",
                                    typeof(DataTemplate),
                                    typeof(C1TileViewItem),
                                    new PropertyMetadata(OnContentTemplateMinimizedPropertyChanged));
    private static void OnContentTemplateMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tvItem = d as C1TileViewItem;
      var oldValue = (DataTemplate)e.OldValue;
      tvItem.OnContentTemplateMinimizedChanged(oldValue);
    }

    #endregion ContentTemplateMinimized

    #region HeaderTemplateSelector

    public static readonly DependencyProperty HeaderTemplateSelectorProperty =
        DependencyProperty.Register("HeaderTemplateSelector",
                                    typeof(DataTemplateSelector),
                                    typeof(C1TileViewItem),
                                    new UIPropertyMetadata(null));

    #endregion HeaderTemplateSelector

    #region ContentTemplateMaximizedSelector

    public static readonly DependencyProperty ContentTemplateMaximizedSelectorProperty =
        DependencyProperty.Register("ContentTemplateMaximizedSelector",
                                    typeof(DataTemplateSelector),
                                    typeof(C1TileViewItem),
                                    new UIPropertyMetadata(null));

    #endregion ContentTemplateMaximizedSelector

    #region ContentTemplateMinimizedSelector

    public static readonly DependencyProperty ContentTemplateMinimizedSelectorProperty =
        DependencyProperty.Register("ContentTemplateMinimizedSelector",
                                    typeof(DataTemplateSelector),
                                    typeof(C1TileViewItem),
                                    new UIPropertyMetadata(null));

    #endregion ContentTemplateMinimizedSelector

    #region MouseOverBrush

    /// <summary>
    /// Registered with no metadata, so the value is null by default and no callback runs on change.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty =
        DependencyProperty.Register("MouseOverBrush",
                                    typeof(Brush),
                                    typeof(C1TileViewItem),
                                    null);

    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    #endregion MouseOverBrush

    #region PressedBrush

    public static readonly DependencyProperty PressedBrushProperty =
        DependencyProperty.Register("PressedBrush",
                                    typeof(Brush),
                                    typeof(C1TileViewItem),
                                    null);

    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }

    #endregion PressedBrush

    #region FocusBrush

    public static readonly DependencyProperty FocusBrushProperty =
        DependencyProperty.Register("FocusBrush",
                                    typeof(Brush),
                                    typeof(C1TileViewItem),
                                    null);

    public Brush FocusBrush
    {
      get { return (Brush)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }

    #endregion FocusBrush

    #endregion dependency properties
  }

  #region helper class

  /// <summary>
  /// Type converter.
  /// </summary>
  public class StringToObjectConverter : TypeConverter
  {
    /// <summary>
    /// Compares the value with string.Empty and returns null when they match; any other value is
    /// returned unchanged, without parsing.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value == string.Empty)
      {
        return null;
      }
      return value;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      // Only conversion to string is declared.
      return (destinationType == typeof(String) || destinationType == typeof(string));
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      // A null source type throws instead of returning false.
      if (sourceType == null)
      {
        throw new ArgumentNullException("sourceType");
      }
      return (sourceType == typeof(String) || sourceType == typeof(string));
    }

    /// <summary>
    /// The destination type is not checked: null becomes an empty string, and anything else becomes
    /// its ToString text.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (value == null)
      {
        return string.Empty;
      }
      else
      {
        return value.ToString();
      }
    }
  }
  #endregion helper class
}
