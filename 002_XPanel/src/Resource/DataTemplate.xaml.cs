/*
 * Code-behind for a WPF resource dictionary whose templates let a panel drive a Grasshopper
 * definition. Most handlers take the sender's DataContext (or Tag) as one of the panel's parameter
 * objects and find the matching document object by its ComponentId. They then write data, toggle
 * selection, zoom the Rhino viewport, or prompt for geometry, files or folders, and expire the
 * object's solution so Grasshopper recomputes. A handler returns without acting when the sender,
 * the parameter object or the document object is not of the expected type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Grasshopper;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

using FenvaTo.Core;
using FenvaTo.Core.Base;
using FenvaTo.Extension;
using FenvaTo.Generic;

using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;

using XPanel.Resources.Langs;

namespace XPanel.Resource
{
    public partial class DataTemplate : ResourceDictionary
    {
        /// <summary>
        /// Writes the slider's Value to its binding source when a thumb drag ends, so the source
        /// receives the value the drag finished on.
        /// </summary>
        private void Slider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            var slider = sender as Slider;
            if (slider != null)
            {
                var be = slider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
                be.UpdateSource();
            }
        }

        /// <summary>
        /// Together with the mouse-up handler below, this makes the button parameter's Data true
        /// only while the mouse button is held down over the element.
        /// </summary>
        private void ButtonObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as HDButtonObjectParam;
                if (param != null)
                {
                    param.Data = true;
                }
            }
        }

        /// <summary>
        /// Releasing the mouse button resets Data to false, completing one press-and-release pulse.
        /// </summary>
        private void ButtonObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as HDButtonObjectParam;
                if (param != null)
                {
                    param.Data = false;
                }
            }
        }

        /// <summary>
        /// While the button is pressed, the output's document object is deselected. On release the
        /// mouse-up handler selects it again, so a click ends with the object selected.
        /// </summary>
        private void OutputNormal_Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as OutputParam;
                if (param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true);
                    if (component != null)
                    {
                        component.Attributes.Selected = false;
                        // Expiring the preview makes the change of selection state show in the
                        // Rhino viewport.
                        component.ExpirePreview(true);
                    }
                }
            }
        }

        private void OutputNormal_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as OutputParam;
                if (param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true);
                    if (component != null)
                    {
                        component.Attributes.Selected = true;
                        component.ExpirePreview(true);
                    }
                }
            }
        }


        /// <summary>
        /// Zooms the active Rhino viewport to the clipping box of the output's document object. It
        /// does nothing when that object has no preview.
        /// </summary>
        private void OutputNormal_Button_Click(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if(element!=null)
            {
                var param=element.DataContext as OutputParam;
                if (param!=null)
                {
                    var component=param.GHDoc.FindObject(param.ComponentId,true);
                    if (component is IGH_PreviewObject previewObject)
                    {
                        // A box with a volume below this tiny threshold shows a message and leaves
                        // the view unchanged. For example, a box with zero height has a volume of
                        // 0 and is skipped.
                        if(previewObject.ClippingBox.Volume<2.3283064365386963E-10)
                        {
                            Dialogs.ShowMessage("Zoom failed",Language.Message);
                            return;
                        }
                        // The Rhino document and view used are the ones active at click time.
                        RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(previewObject.ClippingBox);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a combo box of System.Drawing colours whose last entry acts as a custom-colour
        /// slot. Choosing that entry opens a colour dialog seeded with it, and confirming the
        /// dialog puts the picked colour in the last slot. After any selection, the SelectedItem
        /// binding is pushed to its source.
        /// </summary>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null)
                return;

            if (comboBox.SelectedItem == null)
                return;

            var index = comboBox.SelectedIndex;

            // Precondition: every item is a System.Drawing.Color. The copy then keeps the same
            // order, and SelectedIndex indexes it directly.
            var collection = comboBox.ItemsSource.OfType<System.Drawing.Color>().ToList();

            var color = collection[index];

            // With five colours, picking index 4 opens the dialog. Picking 0 to 3 goes straight to
            // updating the binding.
            if (index == comboBox.Items.Count - 1)
            {

                if (Dialogs.ShowColorDialog(ref color))
                {
                    // Removing the last entry and inserting at Count puts the new colour in the
                    // same slot. With five entries, RemoveAt(4) leaves four, and Insert(4, c) puts
                    // c back at index 4.
                    collection.RemoveAt(collection.Count - 1);

                    collection.Insert(collection.Count, color);

                    // A new list is assigned so the combo box rebinds to the changed items; the
                    // picked colour is selected in it afterwards, as rebinding clears the selection.
                    comboBox.ItemsSource = collection;

                    comboBox.SelectedItem = collection[collection.Count - 1];
                }
            }

            // This runs whether or not the dialog was shown or confirmed, so the bound source
            // receives the selection when the drop-down closes.
            var be = comboBox.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty);
            be.UpdateSource();
        }
        /// <summary>
        /// For a check box inside a checklist, Tag holds the owning HDCheckListParam and
        /// DataContext holds the item. The checked item becomes param.Data only when the referenced
        /// object is a GH_ValueList in CheckList mode. Other list modes and other object types are
        /// ignored.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox=sender as CheckBox;
            if(checkBox!=null)
            {
                if (checkBox.Tag == null)
                    return;
                var param=checkBox.Tag as HDCheckListParam;
                if(param!=null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true);

                    if (component == null)
                        return;

                    var list = component as GH_ValueList;
                    if (list != null)
                    {
                        if (list.ListMode == GH_ValueListMode.CheckList)
                        {
                            param.Data = checkBox.DataContext;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prompts for one object of the kind the referenced parameter holds and stores the result
        /// through Owner.SetParamData, keyed by the parameter's InstanceGuid. It then expires the
        /// solution so Grasshopper recomputes. A null result (a prompt error already reported) or
        /// an empty list (nothing picked) leaves the parameter untouched.
        /// </summary>
        private void SelectSingleGeometry_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var param = menuItem.DataContext as HDParamBase;
                if(param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true) as IGH_Param;
                    if (component == null)
                        return;

                    var reference = PromptSelectGeometrys(component, true);
                    if (reference == null)
                        return;
                    if(reference.Count!=0)
                    {
                        param.Owner.SetParamData(component.InstanceGuid, reference);
                        component.ExpireSolution(true);
                    }
                }
            }
        }
        /// <summary>
        /// Same as single selection but lets the user pick several objects.
        /// </summary>
        private void SelectMultiGeometry_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var param = menuItem.DataContext as HDParamBase;
                if (param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true) as IGH_Param;
                    if (component == null)
                        return;

                    var reference = PromptSelectGeometrys(component, false);
                    if (reference == null)
                        return;
                    if (reference.Count != 0)
                    {
                        param.Owner.SetParamData(component.InstanceGuid, reference);
                        component.ExpireSolution(true);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the parameter's current data as text to a new temporary file and opens that file
        /// in Notepad through the shell. Empty text, from a missing parameter or no data, opens
        /// nothing. Errors while writing or launching are shown as a message.
        /// </summary>
        private void OutputTextParam_Click(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as OutputParam;
                if (param != null)
                {
                    var text = GetParamDataAsText(param.GHDoc, param.ComponentId);
                    if (string.IsNullOrEmpty(text))
                        return;
                    try
                    {
                        // GetTempFileName creates a new, empty, uniquely named file on each click.
                        // WriteAllText then overwrites it with the text.
                        string tempPath = Path.GetTempFileName();
                        File.WriteAllText(tempPath, text);
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = "notepad.exe",
                            Arguments = tempPath,
                            UseShellExecute = true,
                        });
                    }
                    catch(Exception ep)
                    {
                        Dialogs.ShowMessage(ep.Message, "Message");
                    }
                }
            }
        }
        /// <summary>
        /// Emits one block per data-tree path: the path, a line of 11 '=' signs, each item's
        /// ToString on its own line, then a blank line. A path {0;1} holding 1 and 2 gives "{0;1}",
        /// "===========", "1", "2" and an empty line. A missing parameter gives an empty string,
        /// which the caller treats as nothing to show.
        /// </summary>
        private string GetParamDataAsText(GH_Document doc, Guid id)
        {
            var text = new StringBuilder();
            var component = doc.FindObject(id, true) as IGH_Param;
            if (component == null)
                return string.Empty;
            foreach (var path in component.VolatileData.Paths)
            {
                text.AppendLine(path.ToString());
                text.AppendLine(new string('=', 11));
                // A null item gives an empty line, because string.Join writes null as an empty
                // string.
                text.AppendLine(string.Join("\n", component.VolatileData.get_Branch(path).Cast<IGH_Goo>().Select(item => item?.ToString())));
                text.AppendLine();
            }

            return text.ToString();
        }
        /// <summary>
        /// 提示选择相应类型的Geometry
        /// </summary>
        /// <param name="Param">Geometry父类</param>
        /// <param name="IsSingle">单选</param>
        private List<object> PromptSelectGeometrys(IGH_Param Param,bool IsSingle)
        {
            // Chooses the XSelector prompt by the parameter's runtime class name, passing IsSingle
            // through. A class not listed here returns the initial empty list, which callers treat
            // as nothing picked. An exception from a prompt is shown as a message and returns
            // null, which callers also treat as no selection.
            try
            {
                var goos = new List<object>();
                // Matching is by the exact class name, so a subclass of a listed parameter type
                // matches no case.
                switch(Param.GetType().Name)
                {
                    case "Param_Rectangle":
                        goos = XSelector.GetRectangleReference(IsSingle);
                        break;
                    case "Param_Point":
                        goos=XSelector.GetPointReference(IsSingle);
                        break;
                    case "Param_Plane":
                        goos=XSelector.GetPlaneReference(IsSingle);
                        break;
                    case "Param_Mesh":
                        goos=XSelector.GetMeshReference(IsSingle);
                        break;
                    case "Param_Brep":
                        goos=XSelector.GetBrepReference(IsSingle);
                        break;
                    case "Param_Curve":
                        goos=XSelector.GetCurveReference(IsSingle);
                        break;
                    case "Param_Surface":
                        goos=XSelector.GetSurfaceReference(IsSingle);
                        break;
                    case "Param_Arc":
                        goos=XSelector.GetArcReference(IsSingle);
                        break;
                    case "Param_Circle":
                        goos = XSelector.GetCircleReference(IsSingle);
                        break;
                    case "Param_Vector":
                        goos = XSelector.GetVectorReference(IsSingle);
                        break;
                    case "Param_Guid":
                        goos = XSelector.GetGuidReference(IsSingle);
                        break;
                    case "Param_Geometry":
                        goos = XSelector.GetGeometryReference(IsSingle);
                        break;
                    case "Param_Box":
                        goos = XSelector.GetBoxReference(IsSingle);
                        break;
                    case "Param_Line":
                        goos = XSelector.GetLineRerfence(IsSingle);
                        break;

                }
                return goos;
            }
            catch(Exception ep)
            {
                Dialogs.ShowMessage(ep.Message, Language.Message);
                return null;
            }
        }

        /// <summary>
        /// Asks for a file path. The first path is shown through param.Data, and the whole result
        /// replaces the parameter's persistent data through script methods invoked by name. The
        /// solution is then expired so the definition recomputes.
        /// </summary>
        private void SelectFile_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as HDFilePathParam;
                if (param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true) as IGH_Param;
                    // The try covers the prompt, both invoked methods and the recompute. Any
                    // exception from them is shown as a message.
                    try
                    {
                        if (component == null)
                            return;
                        var reference = XSelector.GetFilePath();
                        if (reference.Count == 0)
                            return;
                        param.Data = reference[0].ToString();
                        // Clearing first makes the chosen paths replace the stored data instead of
                        // being added to it.
                        Grasshopper.Utility.InvokeMethod(component, "Script_ClearPersistentData");
                        Grasshopper.Utility.InvokeMethod(component, "Script_AddPersistentData", new object[] { reference });
                        component.ExpireSolution(true);
                    }
                    catch (Exception ep)
                    {
                        Dialogs.ShowMessage(ep.Message, "Message");
                    }
                }
            }
        }
        /// <summary>
        /// Works like file selection, but prompts for a folder. The first folder goes to
        /// param.Data, and the result list replaces the persistent data.
        /// </summary>
        private void SelectDir_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var param = element.DataContext as HDFilePathParam;
                if (param != null)
                {
                    var component = param.GHDoc.FindObject(param.ComponentId, true) as IGH_Param;
                    try
                    {
                        if (component == null)
                            return;
                        var reference = XSelector.GetFolderPath();
                        if (reference.Count == 0)
                            return;
                        param.Data = reference[0].ToString();
                        // Clearing before adding makes the chosen folders replace the stored data.
                        Grasshopper.Utility.InvokeMethod(component, "Script_ClearPersistentData");
                        Grasshopper.Utility.InvokeMethod(component, "Script_AddPersistentData", new object[] { reference });
                        component.ExpireSolution(true);
                    }
                    catch (Exception ep)
                    {
                        Dialogs.ShowMessage(ep.Message, "Message");
                    }
                }
            }
        }
    }
}
