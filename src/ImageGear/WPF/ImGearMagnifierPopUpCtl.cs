using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using ImageGear.Core;
using ImageGear.Windows.Forms;

namespace ImageGear.WPF
{
    /// <summary>
    /// The ImGearMagnifierPopUpCtl class is a Control that hosts the UI for the ImGearMagnifierCtl object.
    ///</summary>
    public class ImGearMagnifierPopUpCtl : System.Windows.Controls.Control
    {
        #region constructor | destructor

        private ImGearMagnifierCtl parentCtl;

        /// <summary>
        /// Constructor that will eventually be used to pull in 
        /// all the relevant information to set the view parameters
        /// to that of the Magnifier.
        /// </summary>
        public ImGearMagnifierPopUpCtl(ImGearMagnifierCtl parent)
        {
            // Bindings in the control template resolve against the control itself.
            this.DataContext = this;
            parentCtl = parent;
        }

        /// <summary>
        /// Parameterless construction is closed so every instance has a parent; Center and
        /// ImageRadius dereference ParentCtl and would throw on null.
        /// </summary>
        private ImGearMagnifierPopUpCtl() { }

        static ImGearMagnifierPopUpCtl()
        {
            // Without this override WPF would look up the base Control style and the default
            // template for this type would not be applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImGearMagnifierPopUpCtl), new FrameworkPropertyMetadata(typeof(ImGearMagnifierPopUpCtl)));
        }

        /// <summary>
        /// Get a read only reference to the Parent
        /// </summary>
        public ImGearMagnifierCtl ParentCtl
        {
            get { return parentCtl; }
        }

        /// <summary>
        /// Center of the PopUp.
        /// </summary>
        public System.Windows.Point Center
        {
            get
            {
                // Integer halves of the parent's popup size; a 101 by 60 popup gives a center of
                // (50, 30).
                return new Point(ParentCtl.PopupWidth / 2, ParentCtl.PopupHeight / 2);
            }
        }

        /// <summary>
        /// Calculates and returns the Size of the MagnifierView image.
        /// </summary>
        public System.Windows.Size ImageRadius
        {
            get
            {
                // Half the popup size minus the border on each axis; a 100 by 60 popup with a
                // border of 4 gives 46 by 26.
                return new System.Windows.Size(ParentCtl.PopupWidth / 2 - ParentCtl.BorderWidth, ParentCtl.PopupHeight / 2 - ParentCtl.BorderWidth);
            }
        }
        #endregion
    }
}
