using System;
using System.Windows;
using System.Windows.Controls;
using Rhino;
using Rhino.UI;
using Rhino.UI.Controls;
using Rhino.UI.Gumball;

namespace XPanel.View
{
    [System.Runtime.InteropServices.Guid("260D8361-02EF-4F3B-A1FF-778DFDE5449C")]
    public partial class RhinoXPanel : System.Windows.Controls.UserControl, IPanel
    {
        public RhinoXPanel()
        {
            // Any failure in InitializeComponent is caught, so the panel is still constructed and
            // still gets its view model below.
            try
            {
                InitializeComponent();
            }
            catch { }

            DataContext = new RhinoXPanelViewModel();
        }

        /// <summary>
        /// Forwards a path from XPanelLoadFile. It does nothing if DataContext is not a
        /// RhinoXPanelViewModel.
        /// </summary>
        public void SetFile(string filePath)
        {
            RhinoXPanelViewModel xPanelViewModel = DataContext as RhinoXPanelViewModel;
            if (xPanelViewModel != null)
            {
                xPanelViewModel.SetFile(filePath);
            }
        }

        /// <summary>
        /// Method called when Panel is closing.
        /// </summary>
        /// <param name="documentSerialNumber">The serial number of the document from which the panel will be removed.</param>
        /// <param name="onCloseDocument">True if this callback is a result of the document being removed from Rhino. False if the panel is being closed inside of Rhino.</param>
        public void PanelClosing(uint documentSerialNumber, bool onCloseDocument)
        {
            // Returns early without a redraw when the serial number no longer maps to an open
            // document.
            RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(documentSerialNumber);
            if (doc == null) return;
            // Preview is switched off before the redraw, so the Grasshopper geometry leaves the
            // viewport together with the panel.
            if (DataContext is RhinoXPanelViewModel ViewModel)  ViewModel.HDGHDoc?.Preview(false);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Method called when panel is being hidden.
        /// </summary>
        /// <param name="documentSerialNumber">The serial number of the document from which the panel will be hidden.</param>
        /// <param name="reason">
        /// A <see cref="ShowPanelReason"/> constant describing the reason the panel is being hidden.
        /// The provided reason is <see cref="ShowPanelReason.User"/> if the user has explicitly
        /// closed the panel. Programmatically hiding a panel does not change the user's preference
        /// for having certain panels open, and sets the reason to <see cref="ShowPanelReason.Hide"/>.
        /// </param>
        public void PanelHidden(uint documentSerialNumber, ShowPanelReason reason)
        {
            RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(documentSerialNumber);
            if (doc == null) return;
            if (DataContext is RhinoXPanelViewModel ViewModel)
            {
                ViewModel.HDGHDoc?.Preview(false);
            }
            doc.Views.Redraw();
        }

        /// <summary>
        /// Method called when panel is being shown.
        /// </summary>
        /// <param name="documentSerialNumber">The serial number of the document in which the panel will be shown.</param>
        /// <param name="reason">
        /// The <see cref="ShowPanelReason"/> constant describing the reason the panel is being shown.
        /// The provided reason is always <see cref="ShowPanelReason.Show"/>
        /// </param>
        public void PanelShown(uint documentSerialNumber, ShowPanelReason reason)
        {
            RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(documentSerialNumber);
            if (doc == null) return;
            if (DataContext is RhinoXPanelViewModel ViewModel)
            {
                // Preview comes back only if the document's preview mode is not Disabled. With no
                // document loaded the comparison is true, but the null-conditional call below then
                // does nothing.
                if (ViewModel.HDGHDoc?.GHDoc.PreviewMode != Grasshopper.Kernel.GH_PreviewMode.Disabled)
                {
                    ViewModel.HDGHDoc?.Preview(true);
                }
            }
            // The redraw is needed for the preview change to show in the viewports.
            doc.Views.Redraw();
        }

    }
}
