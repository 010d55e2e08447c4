/*
 * A WPF thumbnail browser control whose dependency properties set cell geometry, title colours,
 * sorting, drag and drop and a right-click magnifier, while one observable collection of thumbnail
 * items feeds the templated list box. Items arrive through file, page, document, drop and
 * directory append paths, and each file or page passes through before-load, after-load and
 * after-create routed events whose Skip flags can veto it before it joins the collection.
 * Directory scanning runs on a worker thread that detects each file and posts it to the
 * dispatcher, and an interlocked counter plus a final posted sort reapply ordering once the posted
 * files are in. Sorting only changes the collection's default view, and the mouse handlers map
 * hit-tested list box items back to thumbnail items to raise click events or open the magnifier.
 * The template must supply PART_ThumbnailListBox, and any change to cell geometry recomputes the
 * derived ImageSize and CellSize and reloads every thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using ImageGear.Core;
using ImageGear.WPF.BitmapSourceConversion;
using System.ComponentModel;
using ImageGear.Windows.Forms;
using ImageGear.Formats;
using App.Imaging.Conversion;

using Color = System.Windows.Media.Color;
using DateTime = System.DateTime;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using ImageGear.Display;
using ImageGear.Windows.Forms.Thumbnails;

namespace ImageGear.WPF
{
    /// <summary>
    /// Declares the one named part that OnApplyTemplate looks up; a template without a ListBox
    /// under this name makes OnApplyTemplate throw.
    /// </summary>
    [TemplatePart(Name = "PART_ThumbnailListBox", Type=typeof(ListBox))]
    public class ImGearThumbnailCtl : Control
    {
        #region Font

        /// <summary>
        /// These font wrappers read and write Control's own font properties, so a value set here is
        /// the same value that styles, templates and the inherited properties see; the wrappers add
        /// only the designer category, description and filter attributes.
        /// </summary>
        [System.ComponentModel.Category("Title font"), ImGearFilter("Default")]
        [Description("Determines title font family.")]
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(Control.FontFamilyProperty); }
            set { SetValue(Control.FontFamilyProperty, value); }
        }
        [System.ComponentModel.Category("Title font"), ImGearFilter("Default")]
        [Description("Determines title font size.")]
        public double FontSize
        {
            get { return (double)GetValue(Control.FontSizeProperty); }
            set { SetValue(Control.FontSizeProperty, value); }
        }
        [System.ComponentModel.Category("Title font"), ImGearFilter("Default")]
        [Description("Determines title font stretch.")]
        public System.Windows.FontStretch FontStretch
        {
            get { return (System.Windows.FontStretch)GetValue(Control.FontStretchProperty); }
            set { SetValue(Control.FontStretchProperty, value); }
        }
        [System.ComponentModel.Category("Title font"), ImGearFilter("Default")]
        [Description("Determines title font style.")]
        public System.Windows.FontStyle FontStyle
        {
            get { return (System.Windows.FontStyle)GetValue(Control.FontStyleProperty); }
            set { SetValue(Control.FontStyleProperty, value); }
        }
        [System.ComponentModel.Category("Title font"), ImGearFilter("Default")]
        [Description("Determines title font weight.")]
        public System.Windows.FontWeight FontWeight
        {
            get { return (System.Windows.FontWeight)GetValue(Control.FontWeightProperty); }
            set { SetValue(Control.FontWeightProperty, value); }
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Magnifier value.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register("ZoomFactor",
                                                                                                      typeof(double),
                                                                                                      typeof(
                                                                                                          ImGearThumbnailCtl),
                                                                                                      new
                                                                                                          FrameworkPropertyMetadata
                                                                                                          (2.5),
                                                                                                      IsValidZoomFactor);

        /// <summary>
        /// Sort option for displayed items.
        /// </summary>
        public static readonly DependencyProperty SortProperty = DependencyProperty.Register("Sort",
                                                                                             typeof(
                                                                                                 ImGearSortOptions),
                                                                                             typeof(
                                                                                                 ImGearThumbnailCtl),
                                                                                             new
                                                                                                 FrameworkPropertyMetadata
                                                                                                 (
                                                                                                 ImGearSortOptions.
                                                                                                     None,
                                                                                                 OnSortChanged));
        /// <summary>
        /// Comparer for sorting.
        /// </summary>
        public static readonly DependencyProperty SortComparerProperty = DependencyProperty.Register("SortComparer",
                                                                                                     typeof(
                                                                                                         IComparer
                                                                                                             <
                                                                                                             ImGearThumbnailItem
                                                                                                             >),
                                                                                                     typeof(
                                                                                                         ImGearThumbnailCtl
                                                                                                         ),
                                                                                                     new
                                                                                                         FrameworkPropertyMetadata
                                                                                                         (null,
                                                                                                          OnSortChanged)
                );

        /// <summary>
        /// Show all pages
        /// </summary>
        public static readonly DependencyProperty AllPagesProperty = DependencyProperty.Register("AllPages",
                                                                                                 typeof(bool),
                                                                                                 typeof(
                                                                                                     ImGearThumbnailCtl),
                                                                                                 new
                                                                                                     FrameworkPropertyMetadata
                                                                                                     (true));
        /// <summary>
        /// Defines an automatic focus behavior.
        /// </summary>
        public static readonly DependencyProperty AutoFocusProperty = DependencyProperty.Register("AutoFocus",
                                                                                                  typeof(bool),
                                                                                                  typeof(
                                                                                                      ImGearThumbnailCtl
                                                                                                      ),
                                                                                                  new
                                                                                                      FrameworkPropertyMetadata
                                                                                                      (false));
        /// <summary>
        /// <see cref="ImGearThumbnailCtl"/> specific.
        /// </summary>
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin",
                                                                                               typeof(Thickness),
                                                                                               typeof(
                                                                                                   ImGearThumbnailCtl),
                                                                                               new
                                                                                                   FrameworkPropertyMetadata
                                                                                                   (new Thickness(20,
                                                                                                                   20,
                                                                                                                   0,
                                                                                                                   0)));
        /// <summary>
        /// Defines type of ScrollBar which use WPF specific terminology.
        /// </summary>
        public static readonly DependencyProperty ScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility",
                                                                                                      typeof(ScrollBarVisibility),
                                                                                                      typeof(
                                                                                                          ImGearThumbnailCtl),
                                                                                                      new
                                                                                                          FrameworkPropertyMetadata
                                                                                                          (ScrollBarVisibility
                                                                                                                .Auto));

        /// <summary>
        /// Thumbnails selection mode property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode",
                                                                                                      typeof(
                                                                                                          SelectionMode),
                                                                                                      typeof(
                                                                                                          ImGearThumbnailCtl
                                                                                                          ),
                                                                                                      new
                                                                                                          FrameworkPropertyMetadata
                                                                                                          (
                                                                                                          SelectionMode.
                                                                                                              Extended,
                                                                                                          OnSelectionChanged)
                );
        /// <summary>
        /// SelectionMode, SelectionBackColor, SelectionForeColor, HighlightBackColor and
        /// HighlightForeColor all share OnSelectionChanged, so a change to any of them makes every
        /// item already in the collection refresh its colours.
        /// </summary>
        public static readonly DependencyProperty SelectionBackColorProperty =
            DependencyProperty.Register("SelectionBackColor",
                                        typeof(Color),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Color.FromArgb(70, 0, 60, 20),
                                            OnSelectionChanged));
        /// <summary>
        /// Defaults to opaque black; a change reaches existing items through OnSelectionChanged,
        /// like the other title colours.
        /// </summary>
        public static readonly DependencyProperty SelectionForeColorProperty =
            DependencyProperty.Register("SelectionForeColor",
                                        typeof(Color),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Colors.Black,
                                            OnSelectionChanged));
        /// <summary>
        /// AllowDrop follows this value through OnDragDropOptionsChanged, which also runs for
        /// values that come from styles, bindings or XAML and so never pass through the CLR setter.
        /// </summary>
        public static readonly DependencyProperty DragDropOptionsProperty = DependencyProperty.Register("DragDropOptions",
                                                                                                      typeof(
                                                                                                          ImGearDragDropOptions
                                                                                                          ),
                                                                                                      typeof(
                                                                                                          ImGearThumbnailCtl
                                                                                                          ),
                                                                                                      new
                                                                                                          FrameworkPropertyMetadata
                                                                                                          (
                                                                                                          ImGearDragDropOptions
                                                                                                              .None,
                                                                                                          OnDragDropOptionsChanged)
                );
        /// <summary>
        /// No change callback is registered here, unlike the cell geometry properties, so changing
        /// it neither recomputes the derived sizes nor reloads thumbnails.
        /// </summary>
        public static readonly DependencyProperty ShadowsVisibilityProperty =
            DependencyProperty.Register("ShadowsVisibility",
                                        typeof(Visibility),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Visibility.Visible));
        /// <summary>
        /// TitleHeight and every other property registered with OnCellChanged feed
        /// InitializeSpacingSize; the default of 40 is subtracted from ItemHeight when the image
        /// height is worked out while titles are not collapsed.
        /// </summary>
        public static readonly DependencyProperty TitleHeightProperty = DependencyProperty.Register("TitleHeight",
                                                                                                  typeof(int),
                                                                                                  typeof(
                                                                                                      ImGearThumbnailCtl
                                                                                                      ),
                                                                                                  new
                                                                                                      FrameworkPropertyMetadata
                                                                                                      (40,
                                                                                                       OnCellChanged));
        /// <summary>
        /// Only Collapsed drops TitleHeight from the image height calculation; Hidden still
        /// reserves the title space, so the image area does not grow.
        /// </summary>
        public static readonly DependencyProperty TitlesVisibilityProperty =
            DependencyProperty.Register("TitlesVisibility",
                                        typeof(Visibility),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Visibility.Visible,
                                            OnCellChanged));
        /// <summary>
        /// Shares OnSelectionChanged with the selection colours, so a change refreshes colours on
        /// every existing item.
        /// </summary>
        public static readonly DependencyProperty HighlightBackColorProperty =
            DependencyProperty.Register("HighlightBackColor",
                                        typeof(Color),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Color.FromArgb(100, 100, 100, 30),
                                            OnSelectionChanged));
        /// <summary>
        /// Defaults to opaque black and, like the other title colours, is pushed to existing items
        /// through OnSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty HighlightForeColorProperty =
            DependencyProperty.Register("HighlightForeColor",
                                        typeof(Color),
                                        typeof(
                                            ImGearThumbnailCtl),
                                        new
                                            FrameworkPropertyMetadata
                                            (
                                            Colors.Black,
                                            OnSelectionChanged));
        /// <summary>
        /// Subtracted twice, once for each side, from both the item width and the item height in
        /// InitializeSpacingSize.
        /// </summary>
        public static readonly DependencyProperty InteriorProperty = DependencyProperty.Register("Interior",
                                                                                                 typeof(int),
                                                                                                 typeof(
                                                                                                     ImGearThumbnailCtl),
                                                                                                 new
                                                                                                     FrameworkPropertyMetadata
                                                                                                     (1,
                                                                                                      OnCellChanged));
        /// <summary>
        /// Outer width of a cell before XSpacing is added; with all defaults the image width comes
        /// out as 100 - 2*1 - 2*3 = 92.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth",
                                                                                                  typeof(int),
                                                                                                  typeof(
                                                                                                      ImGearThumbnailCtl
                                                                                                      ),
                                                                                                  new
                                                                                                      FrameworkPropertyMetadata
                                                                                                      (100,
                                                                                                       OnCellChanged));
        /// <summary>
        /// Outer height of a cell before YSpacing is added; with all defaults and visible titles
        /// the image height is 100 - 2 - 6 - 40 = 52.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight",
                                                                                                   typeof(int),
                                                                                                   typeof(
                                                                                                       ImGearThumbnailCtl
                                                                                                       ),
                                                                                                   new
                                                                                                       FrameworkPropertyMetadata
                                                                                                       (100,
                                                                                                        OnCellChanged));
        /// <summary>
        /// Like Interior, counted on both sides of the cell in each dimension, so the default of 3
        /// removes 6 from width and height.
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty = DependencyProperty.Register("BorderWidth",
                                                                                                    typeof(int),
                                                                                                    typeof(
                                                                                                        ImGearThumbnailCtl
                                                                                                        ),
                                                                                                    new
                                                                                                        FrameworkPropertyMetadata
                                                                                                        (3,
                                                                                                         OnCellChanged));
        /// <summary>
        /// Registered privately with no callback and written only by InitializeSpacingSize; the
        /// public CellSize wrapper offers a getter only, so outside code reads it through the
        /// wrapper but cannot set it there.
        /// </summary>
        private static readonly DependencyProperty CellSizeProperty = DependencyProperty.Register("CellSize",
                                                                                                 typeof(Size),
                                                                                                 typeof(
                                                                                                     ImGearThumbnailCtl),
                                                                                                 new
                                                                                                     FrameworkPropertyMetadata
                                                                                                     ());
        /// <summary>
        /// Derived image area inside a cell, also written only by InitializeSpacingSize; besides
        /// describing the cell it sizes the magnifier once scaled by ZoomFactor.
        /// </summary>
        private static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize",
                                                                                                  typeof(Size),
                                                                                                  typeof(
                                                                                                      ImGearThumbnailCtl
                                                                                                      ),
                                                                                                  new
                                                                                                      FrameworkPropertyMetadata
                                                                                                      ());
        /// <summary>
        /// Added to ItemWidth to give CellSize.Width, 100 + 20 = 120 with defaults.
        /// </summary>
        public static readonly DependencyProperty XSpacingProperty = DependencyProperty.Register("XSpacing",
                                                                                                 typeof(int),
                                                                                                 typeof(
                                                                                                     ImGearThumbnailCtl),
                                                                                                 new
                                                                                                     FrameworkPropertyMetadata
                                                                                                     (20,
                                                                                                      OnCellChanged));
        /// <summary>
        /// Added to ItemHeight to give CellSize.Height, 100 + 20 = 120 with defaults.
        /// </summary>
        public static readonly DependencyProperty YSpacingProperty = DependencyProperty.Register("YSpacing",
                                                                                                 typeof(int),
                                                                                                 typeof(
                                                                                                     ImGearThumbnailCtl),
                                                                                                 new
                                                                                                     FrameworkPropertyMetadata
                                                                                                     (20,
                                                                                                      OnCellChanged));
        /// <summary>
        /// Checked on every right button release; when false, no magnifier popup is created and the
        /// release is left unhandled.
        /// </summary>
        public static readonly DependencyProperty ShowMagnifyProperty = DependencyProperty.Register("ShowMagnify",
                                                                                                    typeof(bool),
                                                                                                    typeof(
                                                                                                        ImGearThumbnailCtl
                                                                                                        ),
                                                                                                    new
                                                                                                        FrameworkPropertyMetadata
                                                                                                        (true));
        /// <summary>
        /// Stored only; no callback recomputes sizes or reloads thumbnails when it changes.
        /// </summary>
        public static readonly DependencyProperty ShadowWidthProperty = DependencyProperty.Register(
            "ShadowWidth",
            typeof(int),
            typeof(
                ImGearThumbnailCtl),
            new FrameworkPropertyMetadata
                (
                 3));
        #endregion

        #region Events

        /// <summary>
        /// Each item event is a CLR wrapper over a bubbling routed event: handlers go into the
        /// element's routed handler store, and RaiseEvent on this control delivers the arguments to
        /// them and then to ancestors listening for the same routed event.
        /// </summary>
        public event ImGearThumbnailItemEventHandler ItemDoubleClicked
        {
            add
            {
                AddHandler((ImGearThumbnailDoubleClickedItemRoutedEvent), value);
            }
            remove
            {
                RemoveHandler((ImGearThumbnailDoubleClickedItemRoutedEvent), value);
            }
        }
        /// <summary>
        /// Raised from ImGearThumbnailCtl_MouseLeftButtonUp whenever the left button is released
        /// over a thumbnail.
        /// </summary>
        public event ImGearThumbnailItemEventHandler ItemClicked
        {
            add
            {
                AddHandler((ImGearThumbnailClickedItemRoutedEvent), value);
            }
            remove
            {
                RemoveHandler((ImGearThumbnailClickedItemRoutedEvent), value);
            }
        }
        /// <summary>
        /// Raised just before items leave the collection, once per item in DeleteAllItems; the
        /// deletion code reads nothing back from the arguments, so a handler cannot stop the
        /// removal.
        /// </summary>
        public event ImGearThumbnailItemEventHandler ItemBeforeDelete
        {
            add
            {
                AddHandler((ImGearThumbnailItemBeforeDeleteRoutedEvent), value);
            }
            remove
            {
                RemoveHandler((ImGearThumbnailItemBeforeDeleteRoutedEvent), value);
            }
        }
        /// <summary>
        /// Raised for every item that gets constructed, before the AfterLoad Skip flag is read, so
        /// its handlers can see items that are then left out of the collection.
        /// </summary>
        public event ImGearThumbnailItemEventHandler ItemAfterCreate
        {
            add
            {
                AddHandler(ImGearThumbnailItemAfterCreateRoutedEvent, value);
            }
            remove
            {
                RemoveHandler(ImGearThumbnailItemAfterCreateRoutedEvent, value);
            }
        }
        /// <summary>
        /// Its arguments carry the Skip flag that AppendPage and AppendFileToList check after an
        /// item has been built.
        /// </summary>
        public event ImGearThumbnailAfterLoadEventHandler ItemAfterLoad
        {
            add
            {
                AddHandler((ImGearThumbnailItemAfterLoadRoutedEvent), value);
            }
            remove
            {
                RemoveHandler((ImGearThumbnailItemAfterLoadRoutedEvent), value);
            }
        }
        /// <summary>
        /// Its Skip flag is read before any item is created; in AppendFileToList a single veto
        /// drops every page of that file.
        /// </summary>
        public event ImGearThumbnailBeforeLoadEventHandler ItemBeforeLoad
        {
            add
            {
                AddHandler((ImGearThumbnailItemBeforeLoadRoutedEvent), value);
            }
            remove
            {
                RemoveHandler((ImGearThumbnailItemBeforeLoadRoutedEvent), value);
            }
        }
        #endregion

        #region Static fields

        /// <summary>
        /// Assigned once in the static constructor; the instance event accessors and every
        /// RaiseEvent call in this class refer to these fields.
        /// </summary>
        static readonly RoutedEvent ImGearThumbnailDoubleClickedItemRoutedEvent;
        static readonly RoutedEvent ImGearThumbnailClickedItemRoutedEvent;
        static readonly RoutedEvent ImGearThumbnailItemBeforeDeleteRoutedEvent;
        static readonly RoutedEvent ImGearThumbnailItemAfterCreateRoutedEvent;
        static readonly RoutedEvent ImGearThumbnailItemAfterLoadRoutedEvent;
        static readonly RoutedEvent ImGearThumbnailItemBeforeLoadRoutedEvent;
        #endregion

        #region Non Static fields

        /// <summary>
        /// Created in the constructor before InitializeSpacingSize runs, because that method
        /// enumerates it; every append, delete, sort and colour refresh works on this one
        /// collection, which Thumbnails hands out directly.
        /// </summary>
        ObservableCollection<ImGearThumbnailItem> _imageDataItems;
        /// <summary>
        /// Non-null only while a magnifier is shown; HideMagnification closes it and drops the
        /// reference, so each right click builds a fresh popup.
        /// </summary>
        System.Windows.Controls.Primitives.Popup _magnifierPopup;
        internal ImGearBitmapSourceConverter bitmapConverter = new ImGearBitmapSourceConverter();
        /// <summary>
        /// Holds drag state between PreviewMouseDown, which starts tracking, MouseMove, which
        /// forwards movement together with the item collection, and PreviewDrop, which asks whether
        /// a drag is under way.
        /// </summary>
        private ThumbnailDragHandler _thumbnailDragDrop = new ThumbnailDragHandler();
        /// <summary>
        /// Counts files posted to the UI thread but not yet added. The scanning thread writes it,
        /// and the dispatcher callbacks decrement it, each atomically.
        /// </summary>
        private int _threadCountLoading = 0;
        /// <summary>
        /// Signature used to run AppendDirectoryToUIThread through the delegate's asynchronous
        /// BeginInvoke, off the calling thread.
        /// </summary>
        private delegate void DirectoryWorker(object obj);
        #endregion

        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ImGearThumbnailCtl()
        {
            // Makes the control its own data context, so bindings without an explicit source
            // resolve against its properties, such as Thumbnails.
            this.DataContext = this;

            _imageDataItems = new ObservableCollection<ImGearThumbnailItem>();
            // The mouse handlers are attached once per instance; each locates the thumbnail under
            // the pointer itself by hit testing instead of relying on the event source.
            this.MouseDoubleClick += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseDoubleClick);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseLeftButtonUp);
            this.MouseRightButtonUp += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseRightButtonUp);
            this.MouseRightButtonDown += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseRightButtonDown);
            this.MouseEnter += new MouseEventHandler(ImGearThumbnailCtl_MouseEnter);
            this.MouseDown += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseDown);
            // PreviewMouseDown tunnels through this control before the inner list box sees the
            // press, which lets the handler keep a multi-item selection intact for dragging.
            this.PreviewMouseDown += new MouseButtonEventHandler(ImGearThumbnailCtl_PreviewMouseDown);
            this.MouseMove += new MouseEventHandler(ImGearThumbnailCtl_MouseMove);
            // Drag over and drop are taken in their preview form so this control decides effects
            // and additions before inner elements handle the same drag.
            this.PreviewDragOver += new DragEventHandler(ImGearThumbnailCtl_PreviewDragOver);
            this.PreviewDrop += new DragEventHandler(ImGearThumbnailCtl_PreviewDrop);
            // Computes ImageSize and CellSize from the default property values; property callbacks
            // only fire on later changes, so without this call both sizes would stay at their
            // empty defaults.
            InitializeSpacingSize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        static ImGearThumbnailCtl(){
            // Routed event names are registered once per type; all six bubble, and the before-load
            // and after-load events use their own handler types whose arguments carry Skip flags.
            ImGearThumbnailDoubleClickedItemRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailDoubleClickedItem",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailItemEventHandler), typeof(ImGearThumbnailCtl));
            ImGearThumbnailClickedItemRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailClickedItem",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailItemEventHandler), typeof(ImGearThumbnailCtl));
            ImGearThumbnailItemBeforeDeleteRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailItemBeforeDelete",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailItemEventHandler), typeof(ImGearThumbnailCtl));
            ImGearThumbnailItemAfterCreateRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailItemAfterCreate",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailItemEventHandler), typeof(ImGearThumbnailCtl));
            ImGearThumbnailItemAfterLoadRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailItemAfterLoad",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailAfterLoadEventHandler), typeof(ImGearThumbnailCtl));
            ImGearThumbnailItemBeforeLoadRoutedEvent = EventManager.RegisterRoutedEvent("ImGearThumbnailItemBeforeLoad",
                RoutingStrategy.Bubble, typeof(ImGearThumbnailBeforeLoadEventHandler), typeof(ImGearThumbnailCtl));

            // Points the default style lookup at this type, so the theme style keyed to
            // ImGearThumbnailCtl supplies the template holding PART_ThumbnailListBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImGearThumbnailCtl),
            new FrameworkPropertyMetadata(typeof(ImGearThumbnailCtl)));
        }
        #endregion

        #region Dependency Properties' wrappers

        /// <summary>
        /// Scales ImageSize to get the magnifier size; the property system rejects values outside 1
        /// to 50 through IsValidZoomFactor, and the default is 2.5.
        /// </summary>
        [Category("Behavior"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'Magnify' factor.
        /// </summary>
        public double ZoomFactor
        {
            get
            {
                return (double)GetValue(ZoomFactorProperty);
            }
            set
            {
                SetValue(ZoomFactorProperty, value);
            }
        }
        /// <summary>
        /// Validation callback: SetValue throws ArgumentException whenever this returns false, for
        /// example for 0.5 or 60. Both ends are inclusive, and NaN fails both comparisons, so it is
        /// rejected as well.
        /// </summary>
        private static bool IsValidZoomFactor(object value)
        {
            double zoomFactor = (double)value;
            return zoomFactor >= 1 && zoomFactor <= 50;
        }
        
        /// <summary>
        /// Setting it reorders at once through OnSortChanged, and every append method reapplies it
        /// after adding items.
        /// </summary>
        [Category("Items"), ImGearFilter("Default")]
        [Description]
        /// <summary>
        /// Represents a 'Sort' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// arrange order of the displayed items according to a <see cref="ImGearSortOptions"/> enum.
        /// </summary>
        public ImGearSortOptions Sort
        {
            get
            {
                return (ImGearSortOptions)GetValue(SortProperty);
            }
            set
            {
                SetValue(SortProperty, value);
            }
        }
        /// <summary>
        /// `Sort` and `SortComparer` changes both reapply the current `Sort` option, which orders
        /// the items by `SortComparer` when it is `Custom`.
        /// </summary>
        private static void OnSortChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var instance = (ImGearThumbnailCtl)dependencyObject;

            // Passes the current Sort rather than e.NewValue, because a SortComparer change also
            // lands here and still needs the Sort option to decide what to do.
            instance.ApplySort(instance.Sort);
        }

        /// <summary>
        /// Consulted only when Sort is Custom, where ApplySort wraps it in an object comparer for
        /// the view; Custom with a null comparer leaves the view unsorted.
        /// </summary>
        [Browsable(false), Description]
        /// <summary>
        /// Represents a 'SortComparer' property of the <see cref="ImGearThumbnailCtl"/> which 
        /// will perform comarison of items according to a user specified algorithm when
        /// <see cref="ImGearSortOptions.Custom"/> option is specified.
        /// </summary>
        public IComparer<ImGearThumbnailItem> SortComparer
        {
            get
            {
                return (IComparer<ImGearThumbnailItem>)GetValue(SortComparerProperty);
            }
            set
            {
                SetValue(SortComparerProperty, value);
            }
        }

        /// <summary>
        /// Read only in AppendFileToList, where false keeps just page 0 of each file;
        /// DocumentAppend and PageAppend do not consult it.
        /// </summary>
        [Category("Items"), ImGearFilter("Default")]
        [Description]
        /// <summary>
        /// Represents a 'AllPages' property of the <see cref="ImGearThumbnailCtl"/> which will tell the
        /// control whether to allow addition of more than one page for multi-page file/page or not
        /// </summary>
        public bool AllPages
        {
            get
            {
                return (bool)GetValue(AllPagesProperty);
            }
            set
            {
                SetValue(AllPagesProperty, value);
            }
        }

        /// <summary>
        /// When true, MouseEnter calls Focus on the control; leaving the control does not move
        /// focus anywhere else.
        /// </summary>
        [Category("Behavior"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'AutoFocus' property of the <see cref="ImGearThumbnailCtl"/> which will tell the
        /// control whether to get focus as soon as mouse is over it or not
        /// </summary>
        public bool AutoFocus
        {
            get
            {
                return (bool)GetValue(AutoFocusProperty);
            }
            set
            {
                SetValue(AutoFocusProperty, value);
            }
        }

        /// <summary>
        /// A property registered on this type under the name Margin; this wrapper reads that
        /// property rather than FrameworkElement's own, and its default is 20 on the left and 20 on
        /// the top.
        /// </summary>
        [Category("Appearance"), ImGearFilter("Default")]
        /// <summary>
        /// Represents control's specific 'Margin' option. Because control does not have own 
        /// visual content which can be left outside of a margin.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return (Thickness)GetValue(MarginProperty);
            }
            set
            {
                SetValue(MarginProperty, value);
            }
        }

        /// <summary>
        /// Wrapper for the property registered as VerticalScrollBarVisibility; the field name
        /// differs from the registered name, but both refer to the same value, which defaults to
        /// Auto.
        /// </summary>
        [Category("Appearance"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ScrollBarVisibility' property of the <see cref="ImGearThumbnailCtl"/> which uses 
        /// WPF specific terminology.
        /// </summary>
        public System.Windows.Controls.ScrollBarVisibility VerticalScrollBarVisibility
        {
            get
            {
                return (System.Windows.Controls.ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty);
            }
            set
            {
                SetValue(ScrollBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Counts the underlying collection rather than the sorted view, so it includes every item
        /// appended so far.
        /// </summary>
        [Browsable(false), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a read-only property to retrieve count of visible items.
        /// </summary>
        public int Count
        {
            get
            {
                return _imageDataItems.Count;
            }
        }

        /// <summary>
        /// Defaults to Extended; changes pass through OnSelectionChanged, which refreshes item
        /// colours rather than altering which items are selected.
        /// </summary>
        [Category("Behavior"), Description("Determines whether the user can select multiple Thumbnail items at the same time."), ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'SelectionMode' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// tell whether user able to select more than one item of the control at once.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get
            {
                return (SelectionMode)GetValue(SelectionModeProperty);
            }
            set
            {
                SetValue(SelectionModeProperty, value);
            }
        }

        [Category("Items"), Description("Background color used for the Title of selected Thumbnail item."), ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'SelectionBackColor' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// specify the back color of selected item title.
        /// </summary>
        public Color SelectionBackColor
        {
            get
            {
                return (Color)GetValue(SelectionBackColorProperty);
            }
            set
            {
                SetValue(SelectionBackColorProperty, value);
            }
        }
        /// <summary>
        /// Walks the whole collection on the calling thread and asks each existing item to update
        /// its colours; the selection itself is left as it is.
        /// </summary>
        private static void OnSelectionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e){
            var instance = (ImGearThumbnailCtl)dependencyObject;

            foreach (var thumbnail in instance._imageDataItems)
            {
                thumbnail.UpdateColors();
            }
        }

        [Category("Items"), Description("Foreground color used for the Title of selected Thumbnail item."), ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'SelectionForeColor' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// specify the fore color of selected item title.
        /// </summary>
        public Color SelectionForeColor
        {
            get
            {
                return (Color)GetValue(SelectionForeColorProperty);
            }
            set
            {
                SetValue(SelectionForeColorProperty, value);
            }
        }

        /// <summary>
        /// Besides SetValue, which triggers OnDragDropOptionsChanged, the setter recomputes
        /// AllowDrop itself right after the callback has done so.
        /// </summary>
        [Category("Behavior"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'DragDropOptions' property of the <see cref="ImGearThumbnailCtl"/> which specifies
        /// ability to control drag drop operation.
        /// </summary>
        public ImGearDragDropOptions DragDropOptions
        {
            get
            {
                return (ImGearDragDropOptions)GetValue(DragDropOptionsProperty);
            }
            set
            {
                SetValue(DragDropOptionsProperty, value);
                this.AllowDrop = (DragDropOptions != ImGearDragDropOptions.None
                                  && DragDropOptions != ImGearDragDropOptions.Drag);
            }
        }
        /// <summary>
        /// Drops are allowed for Both and Drop and refused for the rest; the drag over and drop
        /// handlers also check the options independently of AllowDrop.
        /// </summary>
        private static void OnDragDropOptionsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e){
            var instance = (ImGearThumbnailCtl)dependencyObject;

            instance.AllowDrop = (instance.DragDropOptions == ImGearDragDropOptions.Both
                                                || instance.DragDropOptions == ImGearDragDropOptions.Drop);
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ShadowsVisibility' property of the <see cref="ImGearThumbnailCtl"/> which will 
        /// control whether the thumbnail cells are displayed with shadows.
        /// </summary>
        public Visibility ShadowsVisibility
        {
            get
            {
                return (Visibility)GetValue(ShadowsVisibilityProperty);
            }
            set
            {
                SetValue(ShadowsVisibilityProperty, value);
            }
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'TitlesVisibility' property of the <see cref="ImGearThumbnailCtl"/> 
        /// which will tell whether the titles of thumbnail items will be visible or not.
        /// </summary>
        public Visibility TitlesVisibility
        {
            get
            {
                return (Visibility)GetValue(TitlesVisibilityProperty);
            }
            set
            {
                SetValue(TitlesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Changing it reloads every thumbnail, as does any property routed to OnCellChanged.
        /// </summary>
        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a integer value which will determine the height of the Title of thumbnail item.
        /// </summary>
        public int TitleHeight
        {
            get
            {
                return (int)GetValue(TitleHeightProperty);
            }
            set
            {
                SetValue(TitleHeightProperty, value);
            }
        }

        [Category("Items"), Description("Background color used for the Title of highlighted Thumbnail item."), ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'HighlightBackColor' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// specify the back color of highlighted item title.
        /// </summary>
        public Color HighlightBackColor
        {
            get
            {
                return (Color)GetValue(HighlightBackColorProperty);
            }
            set
            {
                SetValue(HighlightBackColorProperty, value);
            }
        }

        [Category("Items"), Description("Foreground color used for the Title of highlighted Thumbnail item."), ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'HighlightForeColor' property of the <see cref="ImGearThumbnailCtl"/> which will
        /// specify the fore color of highlighted item title.
        /// </summary>
        public Color HighlightForeColor
        {
            get
            {
                return (Color)GetValue(HighlightForeColorProperty);
            }
            set
            {
                SetValue(HighlightForeColorProperty, value);
            }
        }

        [Category("Appearance"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'Interior' property of the <see cref="ImGearThumbnailCtl"/> which will specify
        /// spacing between picture and title of every item.
        /// </summary>
        public int Interior
        {
            get
            {
                return (int)GetValue(InteriorProperty);
            }
            set
            {
                SetValue(InteriorProperty, value);
            }
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ItemWidth' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// the width of the cell containing thumbnail image and title.
        /// </summary>
        public int ItemWidth
        {
            get
            {
                return (int)GetValue(ItemWidthProperty);
            }
            set
            {
                SetValue(ItemWidthProperty, value);
            }
        }
        /// <summary>
        /// Any geometry change recomputes both derived sizes and reloads all thumbnails, so setting
        /// several geometry properties one after another reloads the items once per setting.
        /// </summary>
        private static void OnCellChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e){
            var instance = (ImGearThumbnailCtl)dependencyObject;

            instance.InitializeSpacingSize();
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ItemHeight' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// the height of the cell containing thumbnail image and title.
        /// </summary>
        public int ItemHeight
        {
            get
            {
                return (int)GetValue(ItemHeightProperty);
            }
            set
            {
                SetValue(ItemHeightProperty, value);
            }
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'BorderWidth' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// a width of the cell's border of every item.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return (int)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }

        /// <summary>
        /// Represents a 'CellSize' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// size of the cells in the control.
        /// </summary>
        public Size CellSize
        {
            // Holds ItemWidth + XSpacing by ItemHeight + YSpacing, 120 by 120 with the defaults.
            get
            {
                return (Size)GetValue(CellSizeProperty);
            }
        }

        /// <summary>
        /// Represents a 'ImageSize' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// size of images of the cells in the control.
        /// </summary>
        public Size ImageSize
        {
            // Image area inside a cell, 92 by 52 with the defaults and visible titles.
            get
            {
                return (Size)GetValue(ImageSizeProperty);
            }
        }

        /// <summary>
        /// Worked example with defaults: height is 100 - 2*1 - 2*3 - 40 = 52 and width is 100 - 2 -
        /// 6 = 92; with titles collapsed the height becomes 92. Size's constructor throws
        /// ArgumentException for negative values, so geometry where borders, interior and title
        /// exceed the item size makes this method throw.
        /// </summary>
        private void InitializeSpacingSize()
        {
            float imageHeight = this.ItemHeight - 2 * this.Interior - 2 * this.BorderWidth -
                                                        (this.TitlesVisibility != Visibility.Collapsed ? this.TitleHeight : 0);
            float imageWidth = this.ItemWidth - 2 * this.Interior - 2 * this.BorderWidth;

            // Both sizes are set before the reload loop, so they already hold the new values while
            // each LoadThumbnail call runs.
            this.SetValue(ImageSizeProperty, new Size(imageWidth, imageHeight));
            this.SetValue(CellSizeProperty, new Size(this.ItemWidth + this.XSpacing, this.ItemHeight + this.YSpacing));

            // Every existing item reloads, which costs one LoadThumbnail per item for each
            // geometry change.
            foreach (ImGearThumbnailItem item in _imageDataItems)
            {
                item.LoadThumbnail();
            }
        }

        [Category("Appearance"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'XSpacing' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// horizontal distance between elements in the control.
        /// </summary>
        public int XSpacing
        {
            get
            {
                return (int)GetValue(XSpacingProperty);
            }
            set
            {
                SetValue(XSpacingProperty, value);
            }
        }

        [Category("Appearance"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'YSpacing' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// vertical distance between elements in the control.
        /// </summary>
        public int YSpacing
        {
            get
            {
                return (int)GetValue(YSpacingProperty);
            }
            set
            {
                SetValue(YSpacingProperty, value);
            }
        }

        [Category("Behavior"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ShowMagnify' property of the <see cref="ImGearThumbnailCtl"/> which will specify 
        /// whether show magnified part of current image in magnifier or not.
        /// </summary>
        public bool ShowMagnify
        {
            get
            {
                return (bool)GetValue(ShowMagnifyProperty);
            }
            set
            {
                SetValue(ShowMagnifyProperty, value);
            }
        }

        [Category("Items"), Description, ImGearFilter("Default")]
        /// <summary>
        /// Represents a 'ShadowWidth' property of the <see cref="ImGearThumbnailCtl"/> which will specify
        /// shadow width.
        /// </summary>
        public int ShadowWidth
        {
            get
            {
                return (int)GetValue(ShadowWidthProperty);
            }
            set
            {
                SetValue(ShadowWidthProperty, value);
            }
        }
        /// <summary>
        /// Represents a collection of <see cref="ImGearThumbnailItem"/> objects within <see cref="ImGearThumbnailCtl"/>.
        /// </summary>
        public ObservableCollection<ImGearThumbnailItem> Thumbnails
        {
            // Returns the live collection, so callers that add or remove items through it bypass
            // the before-load, after-load, after-create and before-delete events.
            get
            {
                return _imageDataItems;
            }
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Runs each time a template is applied, and attaches the handlers to whatever list box the
        /// new template supplies.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ListBox thumbnailListBox = (ListBox)GetTemplateChild("PART_ThumbnailListBox");
            // A template without the named ListBox throws here rather than leaving the control
            // running without selection syncing.
            if (thumbnailListBox == null) throw new System.Exception("Cannot find template part");
            // Keeps each item's Selected flag in step with the list box selection, which
            // PreviewMouseDown reads.
            thumbnailListBox.SelectionChanged += new SelectionChangedEventHandler(listBox_SelectionChanged);
            // The list box's own MouseDown goes to the same handler as the control's MouseDown.
            thumbnailListBox.MouseDown += new MouseButtonEventHandler(ImGearThumbnailCtl_MouseDown);
        }
        #endregion

        #region Event handlers

        private void ImGearThumbnailCtl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when no popup is open, so the many handlers that call it need no check of
        /// their own.
        /// </summary>
        private void HideMagnification(){
            if (_magnifierPopup != null)
            {
                _magnifierPopup.IsOpen = false;
                _magnifierPopup = null;
            }
        }

        /// <summary>
        /// Every press closes the magnifier first. The second press of a double click returns
        /// early, before the selection check and drag tracking, so a double click never starts a
        /// drag.
        /// </summary>
        private void ImGearThumbnailCtl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.HideMagnification();
            if (e.ClickCount >= 2)
            {
                return;
            }

            ImGearThumbnailItem selectedItem = this.FindThumbnailFromMouseEventArgs(e);
            // Mark this event as handled when an already selected item is clicked,
            // so the current selection is kept for a drag and drop operation.
            if (selectedItem != null && selectedItem.Selected)
            {
                e.Handled = true;
            }
            if (this.DragDropOptions == ImGearDragDropOptions.Both ||
                this.DragDropOptions == ImGearDragDropOptions.Drag)
            {
                _thumbnailDragDrop.BeginDrag();
            }
            _thumbnailDragDrop.BeginDrag();
        }
        private void ImGearThumbnailCtl_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        
        /// <summary>
        /// Decides the drag effect: None when drops are disabled or only dragging out is allowed;
        /// otherwise, for ArrayList or file-drop data, Shift picks Move, Control picks Copy, and
        /// Move is the fallback when the source permits it. Example: Control held with a source
        /// allowing Copy and Move gives Copy, while no keys with a source allowing only Copy gives
        /// None.
        /// </summary>
        private void ImGearThumbnailCtl_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (this.DragDropOptions == ImGearDragDropOptions.None)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            if (this.DragDropOptions == ImGearDragDropOptions.Drag)
            {
                // We don't allow drop to us at all.
                e.Effects = DragDropEffects.None;
                return;
            }

            // Other data formats fall through unhandled, leaving the effect WPF had already set.
            if (!e.Data.GetDataPresent(typeof(System.Collections.ArrayList)) &&
                !e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            // Determine effect
            if ((e.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                (e.AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                // Perform move
                e.Effects = DragDropEffects.Move;
            }
            else if ((e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                     (e.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                // Perform copy 
                e.Effects = DragDropEffects.Copy;
            }
            else if ((e.AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                // If source allows move - we show it.
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            // Handle this message for WPF mostly.
            e.Handled = true;
        }

        /// <summary>
        /// Adds dropped files to the collection when drops are enabled, one detection per dropped
        /// path, and reports Copy when Control is held and Move otherwise.
        /// </summary>
        private void ImGearThumbnailCtl_PreviewDrop(object sender, DragEventArgs e)
        {
            if (this.DragDropOptions == ImGearDragDropOptions.None ||
                this.DragDropOptions == ImGearDragDropOptions.Drag)
            {
                return;
            }

            // While the drag handler reports a drag under way, the drop is marked handled and
            // nothing is added.
            if (_thumbnailDragDrop.IsDragging())
            {
                e.Handled = true;
                return;
            }
            
            // Only the file-drop format is read here, so a drop without it adds nothing. Each
            // entry is passed through `DetectFile`, and unrecognised files are skipped.
            var dataObject = e.Data.GetData(DataFormats.FileDrop) as Array;
            if (dataObject == null)
            {
                return;
            }
            // File-drop data carries paths as strings, so ToString on each entry yields the path
            // to detect.
            foreach (Object obj in dataObject)
            {
                string fileName = obj.ToString();

                // Detection opens the file on the UI thread, and AppendFileToList then adds every
                // page unless the load events skip them.
                ImGearLoadingSelection selection = DetectFile(fileName);
                if (selection != null)
                {
                    AppendFileToList(selection);
                }
                //Determine semantics
                if ((e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
                {
                    // Perform copy 
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    // Perform move
                    e.Effects = DragDropEffects.Move;
                }
            }

            // The drop is marked handled once, whatever was added; key states do not change within
            // a drop, so every file in the loop sets the same Effects, and an empty list leaves
            // Effects as it was.
            e.Handled = true;
        }

        /// <summary>
        /// Mirrors the list box selection into each item's Selected flag, the flag PreviewMouseDown
        /// reads to decide whether to keep a selection for dragging.
        /// </summary>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            
            foreach (ImGearThumbnailItem item in e.AddedItems)
            {
                item.Selected = true;
            }
            foreach (ImGearThumbnailItem item in e.RemovedItems)
            {
                item.Selected = false;
            }
            
        }

        private void ImGearThumbnailCtl_MouseEnter(object sender, MouseEventArgs e){
            if (AutoFocus)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Shows a magnifier centred on the cursor: the popup child is a magnifier control for the
        /// clicked item's page at ImageSize times ZoomFactor, placed in absolute screen
        /// coordinates. Example: ImageSize 92 by 52, ZoomFactor 2.5 and the cursor at screen point
        /// (500, 400) give a 230 by 130 child whose top-left corner sits at (385, 335).
        /// </summary>
        private void ImGearThumbnailCtl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ShowMagnify)
            {
                ImGearThumbnailItem item = FindThumbnailFromMouseEventArgs(e);
                // A release outside any thumbnail opens nothing and leaves the event unhandled.
                if (item == null)
                {
                    return;
                }
                // A fresh popup is made after every hide, so the popup handlers below are added
                // once per popup instance.
                if (_magnifierPopup == null)
                {
                    _magnifierPopup = new Popup();
                }

                // Absolute placement reads PlacementRectangle in screen coordinates, hence the
                // PointToScreen conversion below.
                _magnifierPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Absolute;
                _magnifierPopup.MouseMove += new MouseEventHandler(magnifierPopup_MouseMove);
                _magnifierPopup.MouseDown += new MouseButtonEventHandler(magnifierPopup_MouseDown);
                // Leaving the popup hides it through the same handler that a mouse move over the
                // popup uses.
                _magnifierPopup.MouseLeave += new MouseEventHandler(magnifierPopup_MouseMove);
                // The control's own handler is attached once, by the constructor; removing it
                // before adding keeps it at one.
                this.MouseMove -= new MouseEventHandler(ImGearThumbnailCtl_MouseMove);
                this.MouseMove += new MouseEventHandler(ImGearThumbnailCtl_MouseMove);
                _magnifierPopup.CaptureMouse();
                // Width and height are truncated to whole pixels: 92 * 2.5 = 230 and 52 * 2.5 =
                // 130 with the defaults.
                _magnifierPopup.Child = new ImGearThumbnailMagnifierCtl(item.Page, (int)(this.ImageSize.Width * ZoomFactor),
                    (int)(this.ImageSize.Height * ZoomFactor));

                var zoomPoint = new Point(0, 0);
                var thumbnailPoint = e.MouseDevice.GetPosition(this);
                // Converts the position relative to the control into screen coordinates for
                // absolute placement.
                zoomPoint = this.PointToScreen(thumbnailPoint);
                // Shifting by half the magnified size centres the popup on the cursor.
                zoomPoint.X = zoomPoint.X - (this.ImageSize.Width * ZoomFactor) / 2f;
                zoomPoint.Y = zoomPoint.Y - (this.ImageSize.Height * ZoomFactor) / 2f;
                
                // The second point is the opposite corner, giving a rectangle exactly the
                // magnified size.
                Point topRightPoint = new Point(zoomPoint.X + this.ImageSize.Width * ZoomFactor, 
                                                zoomPoint.Y + this.ImageSize.Height * ZoomFactor);

                _magnifierPopup.PlacementRectangle = new System.Windows.Rect(zoomPoint, topRightPoint);
                _magnifierPopup.IsOpen = true;
                _magnifierPopup.CaptureMouse();
                // Marking the release handled stops it from routing further to parents.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Any mouse move over the control closes the magnifier, so it stays up only while the
        /// pointer rests; unless drag options are None or Drop, the move is also passed to the drag
        /// handler along with the item collection.
        /// </summary>
        private void ImGearThumbnailCtl_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.DragDropOptions != ImGearDragDropOptions.None &&
                this.DragDropOptions != ImGearDragDropOptions.Drop)
            {
                _thumbnailDragDrop.HandleMouseMove(this, _imageDataItems, e);
            }
            this.HideMagnification();
        }
        /// <summary>
        /// A click on the magnifier closes it.
        /// </summary>
        private void magnifierPopup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.HideMagnification();
        }
        /// <summary>
        /// Moving over or leaving the magnifier closes it.
        /// </summary>
        private void magnifierPopup_MouseMove(object sender, MouseEventArgs e)
        {
            this.HideMagnification();
        }

        /// <summary>
        /// Only a left double click over a thumbnail raises ItemDoubleClicked; other buttons and
        /// clicks on empty space are ignored.
        /// </summary>
        private void ImGearThumbnailCtl_MouseDoubleClick(object sender, MouseButtonEventArgs e){
            ImGearThumbnailItem item = FindThumbnailFromMouseEventArgs(e);
            if (item == null)
            {
                return;
            }
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailDoubleClickedItemRoutedEvent, item));
            }
        }

        /// <summary>
        /// Raised for every left release over a thumbnail, so both releases of a double click raise
        /// ItemClicked as well as the one ItemDoubleClicked.
        /// </summary>
        private void ImGearThumbnailCtl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImGearThumbnailItem item = FindThumbnailFromMouseEventArgs(e);
            if (item == null)
            {
                return;
            }
            RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailClickedItemRoutedEvent, item));
        }

        /// <summary>
        /// Maps a mouse position to the thumbnail under it: find the first WrapPanel in the
        /// control's visual tree, hit-test there, then climb visual parents to the enclosing
        /// ListBoxItem and return its content. Returns null when there is no panel, nothing is hit,
        /// a non-Visual element is met on the way up, or the content is not a thumbnail item.
        /// </summary>
        private ImGearThumbnailItem FindThumbnailFromMouseEventArgs(MouseButtonEventArgs mouse)
        {
            DependencyObject obj = this;

            // Convert the mouse coordinates relative to the items panel.
            WrapPanel panel = FindParentPanel(this);
            // Before the template is applied, or when the template has no WrapPanel, no item can
            // be found.
            if (panel == null)
            {
                return null;
            }
            Point point = mouse.MouseDevice.GetPosition(panel);

            // Hit test.
            obj = (DependencyObject) panel.InputHitTest(point);

            // Traverse the visual tree to find control.
            while ((obj != null) && !(obj is System.Windows.Controls.ListBoxItem))
            {
                // VisualTreeHelper.GetParent accepts only visual elements, so the climb stops with
                // null at anything that is not a Visual.
                if (!(obj is System.Windows.Media.Visual))
                {
                    return null;
                }
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }
            if (obj == null)
            {
                return null;
            }
            // Retrieve the thumbnail item shown by the list box item.
            System.Windows.Controls.ListBoxItem listitem = (System.Windows.Controls.ListBoxItem)obj;
            if (listitem.Content is ImGearThumbnailItem)
            {
                return (ImGearThumbnailItem)listitem.Content;
            }
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search of visual descendants that returns the first WrapPanel
        /// found, or null; only descendants are searched, and the first match wins when the tree
        /// holds several.
        /// </summary>
        private static WrapPanel FindParentPanel(DependencyObject obj)
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child is WrapPanel)
                {
                    return (WrapPanel)child;
                }
                else
                {
                    WrapPanel ret = FindParentPanel(child);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// BeforeDelete is raised for every item before any is removed, then the collection is
        /// cleared in one step; handlers must not add or remove items, since changing an
        /// ObservableCollection while it is enumerated throws InvalidOperationException.
        /// </summary>
        [Description]
        public void DeleteAllItems()
        {
            foreach (ImGearThumbnailItem image in _imageDataItems)
            {
                RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailItemBeforeDeleteRoutedEvent, image));
            }
            _imageDataItems.Clear();
        }

        /// <summary>
        /// The event is raised even when the item is not in the collection; Remove then returns
        /// false and nothing changes.
        /// </summary>
        [Description]
        public void DeleteItem(ImGearThumbnailItem item)
        {
            RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailItemBeforeDeleteRoutedEvent, item));
            _imageDataItems.Remove(item);
        }

        /// <summary>
        /// Delegates wholly to the item; the collection and its sort order are left untouched.
        /// </summary>
        [Description]
        public void ReloadItem(ImGearThumbnailItem item)
        {
            item.Reload();
        }

        /// <summary>
        /// Reloads the items one after another on the calling thread, in collection order.
        /// </summary>
        [Description]
        public void ReloadAll()
        {
            foreach (ImGearThumbnailItem item in Thumbnails)
            {
                item.Reload();
            }
        }

        /// <summary>
        /// Returns at once: the directory and filter string are packed into a two-element array and
        /// handed to AppendDirectoryToUIThread on a worker thread, which scans and posts each
        /// detected file back to the dispatcher. Results appear in the collection later, and errors
        /// during the scan are swallowed.
        /// </summary>
        public void DirectoryAppend(string directory, string filters)
        {
            string[] args = new string[2];
            args[0] = directory;
            args[1] = filters;
            DirectoryWorker addThumbsToUI = new DirectoryWorker(AppendDirectoryToUIThread);
            // Delegate BeginInvoke runs the method on a thread-pool thread; no completion callback
            // or state object is given.
            addThumbsToUI.BeginInvoke(args, null, null);
        }

        /// <summary>
        /// Matches Action&lt;object&gt; for the dispatcher post at the end of a scan; the argument
        /// is ignored and the current Sort is reapplied.
        /// </summary>
        private void SortByItem(object obj){
            ApplySort(this.Sort);
        }

        /// <summary>
        /// Runs on the UI thread for each file posted by ScanDirectory. Files arriving while the
        /// control is not loaded are dropped without being added, and the decrement that returns
        /// zero marks the last pending file and triggers a sort.
        /// </summary>
        private object AddImageToThumbnailCtlDelegate(object obj)
        {
            if (IsLoaded == false){
                return null;
            }
            ImageGear.Windows.Forms.ImGearLoadingSelection selection = (ImGearLoadingSelection) obj;
            AppendFileToList(selection);
            // Interlocked keeps this in step with increments the scanning thread may still be
            // making; when files are added faster than they are found, the count can reach zero
            // several times in one scan and sort each time.
            int i = System.Threading.Interlocked.Decrement(ref this._threadCountLoading);
            if (i == 0)
            {
                ApplySort(this.Sort);
            }
            return null;
        }

        /// <summary>
        /// Runs on the worker thread started by DirectoryAppend and unpacks the directory at index
        /// 0 and the filters at index 1.
        /// </summary>
        private void AppendDirectoryToUIThread(object obj){
            string[] args = (string[])obj;
            ScanDirectory(args[0], args[1]);
        }

        /// <summary>
        /// Filters are split on ';' and ',' and each pattern is matched separately, so
        /// '*.tif;*.png' gives two GetFiles calls; a file matched by two patterns is detected and
        /// posted twice. Null or empty filters add nothing and post no sort.
        /// </summary>
        private void ScanDirectory(string directory, string filters){
            try
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(directory);
                if (di != null && filters != null && filters.Length > 0)
                {
                    char[] delimiters = { ';', ',' };
                    string[] filterList = filters.Split(delimiters);

                    for (int i = 0; i < filterList.Length; i++)
                    {
                        // GetFiles with a pattern searches the top directory only; a missing
                        // directory throws here, and the outer catch ends the scan silently,
                        // keeping anything already posted.
                        var files = di.GetFiles(filterList[i]);
                        if (files != null)
                        {
                            foreach (System.IO.FileInfo file in files)
                            {
                                // Detection opens each file on this worker thread, so only files
                                // with a recognised format cost a dispatcher post.
                                ImGearLoadingSelection selection = DetectFile(file.FullName);
                                if (selection != null)
                                {
                                    // Incremented before posting, so the UI-side decrement for
                                    // this file can never run first and push the count below the
                                    // number still pending.
                                    System.Threading.Interlocked.Increment(ref _threadCountLoading);
                                    
                                    // Background priority lets input and rendering run between
                                    // additions; each post carries its own selection.
                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, 
                                                                new DispatcherOperationCallback(this.AddImageToThumbnailCtlDelegate),
                                                                selection);
                                }
                            }

                        }
                    }

                    // Posted last at the same priority, so it runs after every file callback from
                    // this scan and also covers scans in which no file was found.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                        new Action<object>(this.SortByItem),
                                        null);
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Appends every page of an in-memory document in order, then sorts once. Page names join
        /// name, the word Page and the zero-based index, so name 'scan' gives 'scanPage0',
        /// 'scanPage1'. Pages reach AppendPage with index and count -1 and format None, AllPages is
        /// not consulted, and a null document throws because nothing here catches it.
        /// </summary>
        public void DocumentAppend(ImGearDocument documentToAppend, string name)
        {
            int pageIndex;
            for(pageIndex = 0; pageIndex < documentToAppend.Pages.Count; pageIndex++){
                string pageName = name + "Page" + pageIndex.ToString();
                // Each page can still be vetoed by the before-load and after-load Skip flags
                // inside AppendPage.
                AppendPage(null, documentToAppend.Pages[pageIndex], pageName, -1, -1, ImageGear.Formats.ImGearFormats.None);
            }
            this.ApplySort(this.Sort);
        }

        /// <summary>
        /// Builds one item for an in-memory page: BeforeLoad can veto before creation, then the
        /// item is built, AfterLoad and AfterCreate are raised in that order, and only then is the
        /// AfterLoad Skip flag read.
        /// </summary>
        private void AppendPage(ImageGear.Windows.Forms.ImGearLoadingSelection selection, ImageGear.Core.ImGearPage page, string path, int pageIndex, int pageCount, ImageGear.Formats.ImGearFormats format){
            
            var ev1 = new ImGearThumbnailBeforeLoadEventArgs(ImGearThumbnailItemBeforeLoadRoutedEvent, selection, page, pageIndex, false);
            RaiseEvent(ev1);
            if (ev1.Skip == true)
            {
                return;
            }


            // Created before the AfterLoad veto is known, so a skipped page still costs one item
            // construction.
            var item = new ImGearThumbnailItem(this, page, path, pageIndex, format);
            
            var ev2 = new ImGearThumbnailAfterLoadEventArgs(ImGearThumbnailItemAfterLoadRoutedEvent, page, false);
            RaiseEvent(ev2);
            RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailItemAfterCreateRoutedEvent, item));
            if (ev2.Skip == true)
            {
                return;
            }
            AppendImageToList(item);
        }

        /// <summary>
        /// Turns one detected file into items, one per page: the page count comes from the opened
        /// stream, BeforeLoad is raised once for the whole file with a null page, and each page
        /// item is then built, titled and offered to AfterLoad. Any exception, including a
        /// selection whose File is not a local file, ends the whole call quietly and keeps items
        /// already added.
        /// </summary>
        private void AppendFileToList(ImageGear.Windows.Forms.ImGearLoadingSelection selection)
        {
            
            try
            {
                // The cast requires the selection's File to be an ImGearLocalFile; the stream
                // stays open through the page loop and is disposed afterwards.
                using (var fs = ((ImGearLocalFile)selection.File).OpenToRead())
                {
                    // A count of zero still raises BeforeLoad but adds no item.
                    int numOfPages = ImGearFileFormats.GetPageCount(fs, selection.Format);

                    var ev1 = new ImGearThumbnailBeforeLoadEventArgs(ImGearThumbnailItemBeforeLoadRoutedEvent, selection, null, 0, false);
                    RaiseEvent(ev1);
                    if (ev1.Skip == true)
                    {
                        return;
                    }
                    for (int i = 0; i < numOfPages; i++)
                    {
                        ImGearThumbnailItem item = null;

                        // A page whose item cannot be built is skipped, and the loop moves on to
                        // the next page.
                        try
                        {
                            item = new ImGearThumbnailItem(this, selection, selection.File.Path, i);
                        }
                        catch
                        {
                            continue;
                        }

                        // With AllPages false the loop stops on page 1, so only page 0 is kept;
                        // this test comes after the item for page 1 has already been built.
                        if (this.AllPages == false && i > 0)
                        {
                            break;
                        }
                        // Multi-page files get '_' plus the zero-based page index appended to each
                        // title, so three pages end in '_0', '_1' and '_2'; with AllPages false
                        // the sole remaining item still carries '_0'.
                        if (numOfPages != 1)
                        {
                            item.Title = item.Title + "_" + i.ToString();
                        }

                        // Unlike AppendPage, the page passed in these arguments is null.
                        var ev2 = new ImGearThumbnailAfterLoadEventArgs(ImGearThumbnailItemAfterLoadRoutedEvent, null, false);
                        RaiseEvent(ev2);
                        RaiseEvent(new ImGearThumbnailItemEventArgs(ImGearThumbnailItemAfterCreateRoutedEvent, item));
                        // Skipping moves on to the next page rather than abandoning the file.
                        if (ev2.Skip == true)
                        {
                            continue;
                        }

                        AppendImageToList(item);
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Common point where items from the append paths enter the collection; the view picks them
        /// up through the collection's change notifications.
        /// </summary>
        private void AppendImageToList(ImGearThumbnailItem item)
        {
            _imageDataItems.Add(item);
        }

        /// <summary>
        /// Returns a selection only when detection succeeds with a format other than `None`.
        /// Otherwise it returns null, as it does for a path that cannot be opened, such as a folder
        /// or a locked file.
        /// </summary>
        private ImGearLoadingSelection DetectFile(string filename){
            try
            {
                // The stream is used only for detection and is closed before returning; the
                // returned selection wraps a new ImGearLocalFile for the same path.
                using (var fs = new ImGearLocalFile(filename).OpenToRead())
                {
                
                    IImGearFormat format = null;
                    try
                    {
                        // A detection failure returns null, just as an unrecognised format does.
                        format = ImGearFileFormats.Detect(fs);
                    }
                    catch
                    {
                        format = null;
                        return null;
                    }

                    if (format != null)
                    {
                        if (format.ID != ImGearFormats.None)
                        {
                            return new ImGearLoadingSelection(new ImGearLocalFile(filename), format.ID);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// The file is added synchronously on the calling thread and then sorted. Errors inside
        /// `AppendFileToList` are swallowed.
        /// </summary>
        [Description]
        public void FileAppend(ImageGear.Windows.Forms.ImGearLoadingSelection selection)
        {
            AppendFileToList(selection);
            ApplySort(this.Sort);
        }

        /// <summary>
        /// A null page adds nothing but still reapplies the sort. Pages are passed with index and
        /// count -1 and format None, like document pages.
        /// </summary>
        [Description]
        public void PageAppend(ImageGear.Core.ImGearPage pageToAppend, string name)
        {
            if (pageToAppend != null)
            {
                AppendPage(null, pageToAppend, name, -1, -1, ImageGear.Formats.ImGearFormats.None);
            }
            ApplySort(this.Sort);
        }

        /// <summary>
        /// Sorting goes through the collection's default view, which bound item controls display.
        /// The underlying collection order never changes. `ByTitle` and `ByDate` add a sort
        /// description and `Custom` orders by `SortComparer`, so any other option leaves the items
        /// in insertion order.
        /// </summary>
        private void ApplySort(ImGearSortOptions option)
        {
            ListCollectionView lcv;
            if (_imageDataItems != null)
            {
                // The default view of an ObservableCollection is a ListCollectionView, which this
                // cast relies on; that view is shared by item controls bound straight to the
                // collection.
                lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(_imageDataItems);
                IComparer<ImGearThumbnailItem> comparer = SortComparer;
                // Clearing first keeps options from stacking, so switching from ByTitle to ByDate
                // leaves only the Timestamp description.
                lcv.SortDescriptions.Clear();
                // The view takes a non-generic comparer, which hands each pair on to `SortComparer`.
                lcv.CustomSort = option == ImGearSortOptions.Custom && comparer != null
                    ? Comparer<object>.Create((x, y) => comparer.Compare((ImGearThumbnailItem)x, (ImGearThumbnailItem)y))
                    : null;
                // Sort descriptions name item properties by string and resolve them when the view
                // sorts, so Title and Timestamp must remain property names on the item.
                if (option == ImGearSortOptions.ByTitle)
                {
                    lcv.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
                }
                else if (option == ImGearSortOptions.ByDate)
                {
                    // ByDate sorts by Timestamp in descending order, largest value first.
                    lcv.SortDescriptions.Add(new SortDescription("Timestamp", ListSortDirection.Descending));
                }
            }
        }
        #endregion
    }
}
