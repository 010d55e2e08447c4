/*
 * Links two Windows Forms page views. Dragging in the destination view scrolls the source view so
 * the clicked point becomes the centre of its visible area. Dragging in the source view scrolls it
 * by the pointer's offset from where the press began. Both paths end in UpdateView, which maps the
 * source's visible client rectangle through logical coordinates into destination view coordinates
 * and stores it in sourceViewRect. DrawPan, hooked to the destination's AfterDrawEvent, then
 * outlines that rectangle. Event handlers are attached only when SourceView and DestinationView
 * are assigned through their CLR setters; calling SetValue directly or binding the properties
 * attaches none.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using ImageGear.Core;
using ImageGear.Display;
using System.Drawing;
using ImageGear.Windows.Forms;
using System.ComponentModel;

namespace ImageGear.WPF
{
    /// <summary>
    /// The ImGearPanCtl is a Control that allows users to move around the ImGearPageView control's display area.
    /// </summary>
    public class ImGearPanCtl : System.Windows.Controls.Control
    {
        #region Attached Property

        /// <summary>
        /// Drag state for a pan started in the source view. It is created at mouse-down, read by
        /// sourceView_MouseMove and set back to null at mouse-up, so a null info means no source
        /// drag is in progress.
        /// </summary>
        internal class PanState
        {
            /// <summary>
            /// The source view's cursor from before the drag, put back on mouse-up.
            /// </summary>
            public System.Windows.Forms.Cursor oldCursor;
            /// <summary>
            /// The pointer position in source view coordinates at the moment of the press.
            /// </summary>
            public System.Windows.Point initialPoint;
            /// <summary>
            /// The scroll positions at the press. Each move computes the new scroll position from
            /// these fixed values, not from the current ones, so the offsets do not add up across
            /// moves.
            /// </summary>
            public ImGearScrollInfo scrollInfo;
        };

        /// <summary>
        /// The outline last computed for the destination view, in destination view coordinates. It
        /// starts empty, and UpdateView invalidates it before replacing it, which erases the old
        /// outline.
        /// </summary>
        System.Drawing.Rectangle sourceViewRect = new System.Drawing.Rectangle(0, 0, 0, 0);

        PanState info;

        #region constructor | destructor

        public ImGearPanCtl()
        {
            // Bindings in the control's template resolve against the control's own properties.
            this.DataContext = this;
        }

        static ImGearPanCtl()
        {
            // Makes WPF look up the default style and template keyed by this type instead of the
            // base Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImGearPanCtl), new FrameworkPropertyMetadata(typeof(ImGearPanCtl)));
        }

        /// <summary>
        /// Backing store for SourceView, the view being scrolled; the default is null.
        /// </summary>
        public static readonly DependencyProperty SourceViewProperty =
                DependencyProperty.Register("SourceView",
                                            typeof(ImGearPageView),
                                            typeof(ImGearPanCtl),
                                            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// SourceView.
        /// </summary>
        [ReadOnly(true)]
        public ImGearPageView SourceView
        {
            get { return (ImGearPageView)GetValue(SourceViewProperty); }
            set
            {
                // The old view's handlers are detached first, so only the new view drives the
                // control, and assigning the same view again keeps one set of handlers.
                if (SourceView != null)
                {
                    SourceView.MouseMove -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseMove);
                    SourceView.MouseDown -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseDown);
                    SourceView.MouseUp -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseUp);
                    SourceView.Invalidated -= new System.Windows.Forms.InvalidateEventHandler(sourceView_Invalidated);
                }
                if (value != null)
                {
                    value.MouseMove += new System.Windows.Forms.MouseEventHandler(sourceView_MouseMove);
                    value.MouseDown += new System.Windows.Forms.MouseEventHandler(sourceView_MouseDown);
                    value.MouseUp += new System.Windows.Forms.MouseEventHandler(sourceView_MouseUp);
                    value.Invalidated += new System.Windows.Forms.InvalidateEventHandler(sourceView_Invalidated);
                    UpdateView();
                }
                // The value is stored last, so SourceView still returns the old view while its
                // handlers are removed.
                SetValue(SourceViewProperty, value);
            }
        }

        /// <summary>
        /// The source raises Invalidated whenever it needs repainting, for example after scrolling,
        /// so the outline is recomputed each time.
        /// </summary>
        void sourceView_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Only the registration appears in this class. The value is read and written through
        /// GetValue, SetValue or a binding.
        /// </summary>
        public static readonly DependencyProperty SourceViewHostProperty =
               DependencyProperty.Register("SourceViewHost",
                                           typeof(System.Windows.UIElement),
                                           typeof(ImGearPanCtl),
                                           new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Hides the inherited WPF Cursor members. The value is a Windows Forms cursor, defaulting
        /// to the hand cursor, which is applied to the source view while a drag is active.
        /// </summary>
        public static readonly DependencyProperty CursorProperty =
               DependencyProperty.Register("Cursor",
                                          typeof(System.Windows.Forms.Cursor),
                                          typeof(ImGearPanCtl),
                                          new FrameworkPropertyMetadata(System.Windows.Forms.Cursors.Hand));

        /// <summary>
        /// Cursor to use during panning.  The property determines the cursor the view uses
        /// when you click the mouse button while panning an image Page of a ImGearPageView.
        /// </summary>
        [Browsable(false)]
        [Description("Mouse cursor for source view.")]
        public System.Windows.Forms.Cursor Cursor
        {
            get { return (System.Windows.Forms.Cursor)GetValue(CursorProperty); }
            set { SetValue(CursorProperty, value); }
        }


        /// <summary>
        /// Identifies the DestinationView Dependency Property.
        /// </summary>
        public static readonly DependencyProperty DestinationViewProperty =
               DependencyProperty.Register("DestinationView",
                                           typeof(ImGearPageView),
                                           typeof(ImGearPanCtl),
                                           new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Backing store for PanButton; the default is the left button.
        /// </summary>
        public static readonly DependencyProperty PanButtonProperty =
               DependencyProperty.Register("PanButton",
                                           typeof(System.Windows.Forms.MouseButtons),
                                           typeof(ImGearPanCtl),
                                          new FrameworkPropertyMetadata(System.Windows.Forms.MouseButtons.Left));

        /// <summary>
        /// PanButton property. The property determines which mouse button the view will use
        /// for panning. The default value is MouseButtons.Left.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Mouse button on which panning is to be executed.")]
        public System.Windows.Forms.MouseButtons PanButton
        {
            get { return (System.Windows.Forms.MouseButtons)GetValue(PanButtonProperty); }
            set { SetValue(PanButtonProperty, value); }
        }


        /// <summary>
        /// The overview view. It follows the same detach-then-attach pattern as SourceView.
        /// SizeChanged recomputes the outline and AfterDrawEvent repaints it after each draw. This
        /// setter does not call UpdateView, so the outline appears on the next source event or
        /// resize.
        /// </summary>
        [ImGearFilter("Default")]
        [ReadOnly(true)]
        public ImGearPageView DestinationView
        {
            get { return (ImGearPageView)GetValue(DestinationViewProperty); }
            set
            {
                if (DestinationView != null)
                {
                    DestinationView.MouseMove -= new System.Windows.Forms.MouseEventHandler(destinationView_MouseMove);
                    DestinationView.MouseDown -= new System.Windows.Forms.MouseEventHandler(destinationView_MouseDown);
                    DestinationView.MouseUp -= new System.Windows.Forms.MouseEventHandler(destinationView_MouseUp);
                    DestinationView.SizeChanged -= new EventHandler(destinationView_SizeChanged);
                    DestinationView.AfterDrawEvent -= new EventHandler<ImGearAfterDrawEventArgs>(DrawPan);
                }

                if (value != null)
                {
                    value.MouseMove += new System.Windows.Forms.MouseEventHandler(destinationView_MouseMove);
                    value.MouseDown += new System.Windows.Forms.MouseEventHandler(destinationView_MouseDown);
                    value.MouseUp += new System.Windows.Forms.MouseEventHandler(destinationView_MouseUp);
                    value.SizeChanged += new EventHandler(destinationView_SizeChanged);
                    value.AfterDrawEvent += new EventHandler<ImGearAfterDrawEventArgs>(DrawPan);
                }
                SetValue(DestinationViewProperty, value);
            }
        }


        private void destinationView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The test passes when every bit of PanButton is set. With PanButton Left, a press
            // reporting Left passes and a press reporting Right fails.
            if ((e.Button & PanButton) == PanButton)
            {
                // Capturing the mouse keeps move events arriving while the pointer is outside the
                // destination, so the drag continues past its edges.
                DestinationView.Capture = true;
                Pan(e.X, e.Y);
            }
        }

        private void destinationView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Capture is released for any button, not only PanButton.
            DestinationView.Capture = false;
        }

        private void destinationView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // During a move, e.Button holds the buttons currently down, so panning repeats only
            // while the pan button stays pressed.
            if ((e.Button & PanButton) == PanButton)
            {
                Pan(e.X, e.Y);
            }
        }

        private void sourceView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ignores moves when no drag was started in the source view.
            if (info == null)
                return;

            int startV = info.scrollInfo.Vertical.Pos;
            int startH = info.scrollInfo.Horizontal.Pos;
            // Example: the scroll position was 100 at the press, made at X=50. With the pointer
            // now at X=30 the target is 100-30+50=120, so the content moves 20 pixels left with
            // the pointer.
            SourceView.Display.ScrollTo(SourceView, (startH - e.X) + (int)info.initialPoint.X, (startV - e.Y) + (int)info.initialPoint.Y);

            // Recomputes the outline, then repaints both views so the image and the outline match.
            UpdateView();

            if (DestinationView != null)
                DestinationView.Refresh();
            if (SourceView != null)
                SourceView.Refresh();
        }

        /// <summary>
        /// This method actually does the panning depending on the location of the mouse on DestinationView.
        /// </summary>
        /// <param name="X">X position of mouse.</param>
        /// <param name="Y">Y position of mouse.</param>
        private void Pan(int X, int Y)
        {
            // With no source view there is nothing to pan.
            if (SourceView == null)
                return;

            // change mouse click coordinates in DestinationView to SourceView's logical coords
            ImGearPoint[] point = new ImGearPoint[1];
            // The click arrives in destination view coordinates and is converted in place to
            // logical page coordinates.
            point[0].X = X;
            point[0].Y = Y;

            // A Graphics is created for each conversion and disposed right after it.
            Graphics DestinationViewGraphics = DestinationView.CreateGraphics();
            DestinationView.Display.ConvertCoordinates(
               DestinationView,
               DestinationViewGraphics,
               ImGearCoordConvModes.FromViewToLogical,
               point);

            DestinationViewGraphics.Dispose();

            // calculate the desired top left corner of the SourceView image
            System.Drawing.Rectangle clientRectangle = SourceView.DisplayRectangle;

            // Converting the source's client corners to logical coordinates gives the size of its
            // visible area in page units.
            ImGearPoint[] rec = new ImGearPoint[2];
            rec[0].X = clientRectangle.Left;
            rec[0].Y = clientRectangle.Top;
            rec[1].X = clientRectangle.Right;
            rec[1].Y = clientRectangle.Bottom;

            Graphics SourceViewGraphics = SourceView.CreateGraphics();
            SourceView.Display.ConvertCoordinates(
               SourceView,
               SourceViewGraphics,
               ImGearCoordConvModes.FromViewToLogical,
               rec);

            SourceViewGraphics.Dispose();

            System.Windows.Size size = new System.Windows.Size(rec[1].X - rec[0].X, rec[1].Y - rec[0].Y);
            // Subtracting half the visible size puts the click at the centre. Example: a click at
            // logical (500,400) with a 200x100 visible area gives a top-left corner of (400,350).
            int newLeft = (int)(point[0].X - (size.Width / 2));
            int newTop = (int)(point[0].Y - (size.Height / 2));
            // convert pan to SourceView's view coords
            ImGearPoint[] point2 = new ImGearPoint[1];
            point2[0].X = newLeft;
            point2[0].Y = newTop;
            SourceViewGraphics = SourceView.CreateGraphics();

            // The scroll info is read before the conversion so the current scroll offsets can be
            // added afterwards.
            ImGearScrollInfo oldInfo = SourceView.Display.GetScrollInfo(SourceView);

            SourceView.Display.ConvertCoordinates(
               SourceView,
               SourceViewGraphics,
               ImGearCoordConvModes.FromLogicalToView,
               point2);

            // Adding the current scroll position turns the converted view position, which is
            // measured from the visible origin, into a scroll position for ScrollTo. Example: view
            // x=-30 with a horizontal position of 200 scrolls to 170.
            point2[0].X += oldInfo.Horizontal.Pos;
            point2[0].Y += oldInfo.Vertical.Pos;
            SourceViewGraphics.Dispose();

            // pan SourceView
            SourceView.Display.ScrollTo(SourceView, point2[0].X, point2[0].Y);
            // After scrolling, the outline is recomputed to match the new visible area.
            UpdateView();

            if (DestinationView != null)
                DestinationView.Refresh();
            if (SourceView != null)
                SourceView.Refresh();
        }

        /// <summary>
        /// Paints the outline in light green onto the destination's Graphics after each destination
        /// draw. The rectangle is already in destination view coordinates, as set by UpdateView.
        /// </summary>
        private void DrawPan(object sender, ImGearAfterDrawEventArgs e)
        {
            // Only sourceViewRect is drawn; newRec does not reach the drawing calls.
            System.Drawing.Rectangle newRec = new System.Drawing.Rectangle(sourceViewRect.Location, sourceViewRect.Size);
            newRec.Inflate(-1, -1);

            e.graphics.DrawRectangle(System.Drawing.Pens.LightGreen, sourceViewRect);

            newRec.Inflate(-2, -2);
            newRec.Offset(1, 1);

            e.graphics.DrawRectangle(System.Drawing.Pens.LightGreen, sourceViewRect);
        }

        /// <summary>
        /// This method sets new sourceview and dstview rectangles.
        /// </summary>
        private void UpdateView()
        {
            // If either view is missing or disposed, or the source has no page or display, the
            // method returns and sourceViewRect keeps its previous value.
            if (SourceView == null)
                return;

            if (DestinationView == null)
                return;
            if (SourceView.IsDisposed)
                return;
            if (DestinationView.IsDisposed)
                return;
            if (SourceView.Page == null)
                return;
            if (SourceView.Display == null)
                return;

            // A destination view with no page takes the source's page and fits the whole page, so
            // it can serve as an overview.
            if (DestinationView.Page == null)
            {
                DestinationView.Page = SourceView.Page;
                DestinationView.Display.Layout.FitMode = ImGearFitModes.FitBestAll;
            }

            // get source's visibile client area and convert to logical coords

            ImGearRectangle clientRectangle = ((IImGearScrollableView)SourceView).ClientRectangle;

            // The corners of the source's visible client area, which are converted to logical
            // coordinates and then into destination view coordinates in the same array.
            ImGearPoint[] rec = new ImGearPoint[2];
            rec[0].X = clientRectangle.Left;
            rec[0].Y = clientRectangle.Top;

            rec[1].X = clientRectangle.Right;
            rec[1].Y = clientRectangle.Bottom;

            Graphics sourceViewGraphics = SourceView.CreateGraphics();
            SourceView.Display.ConvertCoordinates(
               SourceView,
               sourceViewGraphics,
               ImGearCoordConvModes.FromViewToLogical,
               rec);
            sourceViewGraphics.Dispose();

            // convert the logical coords to dst view coords

            Graphics dstGraphics = DestinationView.CreateGraphics();
            // The logical corners become destination view coordinates, so the outline lands over
            // the same part of the page.
            DestinationView.Display.ConvertCoordinates(
               DestinationView,
               dstGraphics,
               ImGearCoordConvModes.FromLogicalToView,
               rec);
            dstGraphics.Dispose();

            // Only the top-left corner is clamped at 0, and only the bottom-right corner at the
            // view's width or height minus one. Example: in a 300x200 destination, an end point of
            // (350,120) becomes (299,120).
            System.Drawing.Point start = new System.Drawing.Point(rec[0].X, rec[0].Y);
            System.Drawing.Point end = new System.Drawing.Point(rec[1].X, rec[1].Y);

            // bind the start/end points to dstview's client area

            if (start.X < 0)
                start.X = 0;

            if (start.Y < 0)
                start.Y = 0;

            // clip drawing area to dstview's client area
            System.Drawing.Rectangle drawArea = DestinationView.Bounds;
            if (end.X >= drawArea.Width)
                end.X = drawArea.Width - 1;
            if (end.Y >= drawArea.Height)
                end.Y = drawArea.Height - 1;

            System.Drawing.Rectangle newRect = new System.Drawing.Rectangle(start, new System.Drawing.Size(end.X - start.X, end.Y - start.Y));
            // The old rectangle is invalidated, the new one is stored and invalidated, and Update
            // repaints at once. DrawPan then erases the old outline and draws the new one in the
            // same pass.
            DestinationView.Invalidate(sourceViewRect);
            sourceViewRect = newRect;
            DestinationView.Invalidate(sourceViewRect);
            DestinationView.Update();
        }

        private void sourceView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Presses with other buttons do not start a drag.
            if ((e.Button & PanButton) != PanButton)
                return;

            if (SourceView.Page == null || SourceView.Display == null)
                return;

            // Only a press with Clicks below 2 starts a drag, so the second press of a
            // double-click leaves the existing state in place.
            if (e.Clicks < 2)
            {
                info = new PanState();
                // The cursor, press point and scroll positions are recorded before any scrolling,
                // since every later move is measured against them.
                info.oldCursor = SourceView.Cursor;
                info.initialPoint.X = e.X;
                info.initialPoint.Y = e.Y;
                info.scrollInfo = SourceView.Display.GetScrollInfo(SourceView);

                SourceView.Cursor = this.Cursor;
                // Calling the move handler here, with e.X and e.Y equal to the press point,
                // targets the scroll position read at the press and refreshes both views.
                sourceView_MouseMove(sender, e);
                // Capturing the mouse keeps moves arriving while the drag leaves the source view.
                SourceView.Capture = true;
            }
        }

        private void sourceView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only releasing the pan button restores the cursor and ends the drag; capture is
            // released for any button.
            if ((e.Button & PanButton) == PanButton)
            {
                if (info != null)
                    SourceView.Cursor = info.oldCursor;

                info = null;
            }

            SourceView.Capture = false;
        }

        private void destinationView_SizeChanged(object sender, EventArgs e)
        {
            // A resize changes how the page maps onto the destination view, so the outline is
            // recomputed.
            UpdateView();
        }
        #endregion
    }
        #endregion
}
