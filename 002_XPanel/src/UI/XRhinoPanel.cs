/*
 * WPF panel that loads a Grasshopper file into an HDGHDocument and lets Rhino users drive its
 * inputs and use its outputs. Opening a file copies it to a temporary path, parses it, replaces
 * Doc and runs the solution. Reload reuses the stored CurrentFilePath. Buttons and menu items
 * carry a component Guid in their Tag. Their handlers resolve that Guid in Doc.GHDoc and then
 * bake, zoom, save text, clear data, or set geometry picked in Rhino through SelectedGeometry,
 * rerunning the solution after each change. Doc and IsDocLoad raise PropertyChanged, so the XAML
 * bindings follow loads and clears.
 */
namespace XPanel.UI {
    using FenvaTo;
    using FenvaTo.Component;
    using FenvaTo.Extension;
    using FenvaTo.Type;
    using Rhino;
    using Rhino.UI;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for XRhinoPanel.xaml
    /// </summary>
    [System.Runtime.InteropServices.Guid("DDD2A4E8-6B57-413C-B730-6EE0E3574F9A")]
    public partial class XRhinoPanel: System.Windows.Controls.UserControl, INotifyPropertyChanged {
        #region Field
        /// <summary>
        /// Null until the first file is loaded; most handlers read it without a null check, so they
        /// rely on the UI offering them only after a load.
        /// </summary>
        private HDGHDocument doc;
        /// <summary>
        /// True only when the loaded document exposes at least one input parameter; it is set false
        /// at the start of every load and on clear.
        /// </summary>
        private bool isDocload;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the same instance is assigned again, so
        /// bindings on Doc refresh after each load.
        /// </summary>
        public HDGHDocument Doc {
            get => doc;
            set {
                doc = value;
                OnPropertyChanged(nameof(Doc));
            }
        }
        public bool IsDocLoad {
            get => isDocload;
            set {
                isDocload = value;
                OnPropertyChanged(nameof(IsDocLoad));
            }
        }
        #endregion

        #region Construction
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName) {
            var e = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Set when a file is chosen in the open dialog and read by Reload. Clear sets it to null,
        /// after which Reload does nothing.
        /// </summary>
        private string CurrentFilePath = "";
        public XRhinoPanel() {
            this.InitializeComponent();
            // Setting Language changes the culture WPF bindings use to format and parse numbers
            // and dates inside this control.
            this.Language = XmlLanguage.GetLanguage("zh-cn");
        }

        #endregion


        #region Update ComboBox
        /// <summary>
        /// When the item named "Other" (compared case-insensitively) is chosen, Rhino's color
        /// dialog opens, seeded with that item's color. On OK the list is rebuilt with the picked
        /// color as the new last item. The code assumes "Other" is the last entry of ItemsSource.
        /// </summary>
        private void ColorComboBox_DropDownClosed(object sender, EventArgs e) {
            if (!(sender is ComboBox cox)) {
                return;
            }

            if (!(cox.SelectedItem is ColorValue colorValue)) {
                return;
            }

            var color = colorValue.Color;
            if (colorValue.Name.ToLower() == "other" && Dialogs.ShowColorDialog(ref color)) {
                var items = cox.ItemsSource.OfType<ColorValue>().ToList();
                // Example with 5 colors: the entry at index 4 is removed, leaving Count 4, and the
                // new item is inserted at index 4, which appends it in the same place.
                items.RemoveAt(items.Count - 1);
                items.Insert(items.Count, new ColorValue(color, "Other"));
                // ItemsSource is replaced first, so the selection is an item of the new list.
                cox.ItemsSource = items;
                cox.SelectedItem = items[items.Count - 1];
            }
        }
        #endregion

        #region Click OutPut File Event
        /// <summary>
        /// Bakes the first output parameter whose ComponentId equals the Guid in the button's Tag.
        /// First throws when no output has that id, and Guid.Parse throws when the Tag text is not
        /// a Guid.
        /// </summary>
        private void BakeBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!(sender is Button btn)) {
                return;
            }

            if (btn.Tag == null) {
                return;
            }

            Guid Id = Guid.Parse(btn.Tag.ToString());
            FenvaToExtension.BakeGeometry(Doc.OutputParams.Where(item => item.ComponentId == Id).First());
            Dialogs.ShowMessage("Object has added to Rhino Document!", "Message");
            return;
        }
        #endregion

        #region Click Set Geometry Event
        /// <summary>
        /// Starts a Rhino pick that matches the parameter's short type name, allowing one object or
        /// many depending on IsSingle. An unlisted type returns an empty list, and an exception is
        /// shown to the user and returns null. Callers treat both null and empty as "nothing to
        /// set".
        /// </summary>
        private List<object> SelectedGeometry(System.Type ComponentType, bool IsSingle) {
            try {
                List<object> Output = new List<object>();
                switch (ComponentType.Name) {
                    case "Param_Rectangle":
                        Output = FenvaTo.Generic.XSelector.GetRectangleReference(IsSingle);
                        break;
                    case "Param_Point":
                        Output = FenvaTo.Generic.XSelector.GetPointReference(IsSingle);
                        break;
                    case "Param_Plane":
                        Output = FenvaTo.Generic.XSelector.GetPlaneReference(IsSingle);
                        break;
                    case "Param_Mesh":
                        Output = FenvaTo.Generic.XSelector.GetMeshReference(IsSingle);
                        break;
                    case "Param_Brep":
                        Output = FenvaTo.Generic.XSelector.GetBrepReference(IsSingle);
                        break;
                    case "Param_Curve":
                        Output = FenvaTo.Generic.XSelector.GetCurveReference(IsSingle);
                        break;
                    case "Param_Surface":
                        Output = FenvaTo.Generic.XSelector.GetSurfaceReference(IsSingle);
                        break;
                    case "Param_Arc":
                        Output = FenvaTo.Generic.XSelector.GetArcReference(IsSingle);
                        break;
                    case "Param_Circle":
                        Output = FenvaTo.Generic.XSelector.GetCircleReference(IsSingle);
                        break;
                    case "Param_Vector":
                        Output = FenvaTo.Generic.XSelector.GetVectorReference(IsSingle);
                        break;
                    case "Param_Guid":
                        Output = FenvaTo.Generic.XSelector.GetGuidReference(IsSingle);
                        break;
                    case "Param_Geometry":
                        Output = FenvaTo.Generic.XSelector.GetGeometryReference(IsSingle);
                        break;
                    case "Param_Box":
                        Output = FenvaTo.Generic.XSelector.GetBoxReference(IsSingle);
                        break;
                    case "Param_Line":
                        Output = FenvaTo.Generic.XSelector.GetLineRerfence(IsSingle);
                        break;
                }
                return Output;
            } catch(Exception e) {
                Dialogs.ShowMessage(e.Message, "Message");
                return null;
            }
        }

       
        /// <summary>
        /// Puts the picked file path into the parameter's persistent data, then reruns, and the
        /// tooltip shows it. A cancelled picker leaves the parameter as it was.
        /// </summary>
        private void SelectedFile_Click(object sender, RoutedEventArgs e) {
            if (!(sender is Button btn)) {
                return;
            }
            Guid Id = Guid.Parse(btn.Tag.ToString());
            var obj = Doc.GHDoc.FindObject(Id,true);

            try {
                if (!(obj is Grasshopper.Kernel.IGH_Param param)) {
                    return;
                }

                var SeleData = FenvaTo.Generic.XSelector.GetFilePath();
                if (SeleData.Count == 0) {
                    return;
                }

                // The old persistent data is cleared first so the picked paths replace it rather
                // than add to it. Both calls reach the parameter's script methods by name.
                Grasshopper.Utility.InvokeMethod(param, "Script_ClearPersistentData");
                Grasshopper.Utility.InvokeMethod(param, "Script_AddPersistentData", new object[] { SeleData });

                // The solution is rerun before the tooltip changes, so if it throws the tooltip
                // keeps its old text.
                Doc.RunSolution();
                btn.ToolTip = SeleData[0].ToString();
            } catch(Exception ex) {
                Dialogs.ShowMessage(ex.Message, "Message");
            }
        }
        #endregion

        #region Save Data
        private void SaveMenuItem_Click(object sender, RoutedEventArgs e) {
            if(!(sender is System.Windows.Controls.MenuItem menuItem)) {
                return;
            }
            // Saves the text form of the output with the Tag's id. The file is overwritten because
            // append is false, and nothing happens when no output matches.
            Guid Id = Guid.Parse(menuItem.Tag.ToString());
            if (Doc.OutputParams.Any(item => item.ComponentId == Id)) {
                var data = Doc.OutputParams.Where(item => item.ComponentId == Id).First();

                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects "All files".
                sfd.FilterIndex = 2;
                sfd.FileName = "newfile.txt";
                // ShowDialog returns a nullable bool; Value is true only when the user confirmed a
                // file name.
                if(sfd.ShowDialog().Value) {
                    using (var sw = new StreamWriter(sfd.FileName, false)) {
                        sw.Write(data.Data.ToString());
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
        }

        #endregion

        #region Zoom To Content
        private void ZoomToContentItem_Click(object sender, RoutedEventArgs e) {
            if (!(sender is Button btn)) {
                return;
            }
            if(btn.Tag == null) {
                return;
            }

            Guid Id = Guid.Parse(btn.Tag.ToString());

            // Only objects that can be previewed have a ClippingBox; anything else is ignored.
            if (!(Doc.GHDoc.FindObject(Id, true) is Grasshopper.Kernel.IGH_PreviewObject goo))
                return;
            // Zooms the active viewport of Rhino's active document to the object's preview bounds.
            Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(goo.ClippingBox);
        }

        #endregion

        #region MenuItemClick Event

        /// <summary>
        /// Menu-item version of the single-object pick. It resolves the Tag Guid to a document
        /// object, lets the user pick one Rhino object of the matching type, stores the result on
        /// that parameter and reruns.
        /// </summary>
        private void SetOneGeometryItemClick(object sender, RoutedEventArgs e) {
            if (!(sender is System.Windows.Controls.MenuItem item)) {
                return;
            }

            if(item.Tag == null) {
                return;
            }

            Guid Id = Guid.Parse(item.Tag.ToString());
            var obj = Doc.GHDoc.FindObject(Id, true);
            if (obj == null) {
                return;
            }
            var data = SelectedGeometry(obj.GetType(), true);

            if (data == null) {
                return;
            }
            if (data.Count == 0) {
                return;
            }

            // Data is stored by the object's InstanceGuid and then the solution is recomputed, so
            // outputs show the new input.
            Doc.SetParamData(obj.InstanceGuid, data);
            Doc.RunSolution();
        }

        

        /// <summary>
        /// Same flow as SetOneGeometryItemClick, triggered from a button instead of a menu item.
        /// </summary>
        private void SetOneGeometryBtnClick(object sender, RoutedEventArgs e) {
            if (!(sender is Button btn)) {
                return;
            }

            if (btn.Tag == null) {
                return;
            }

            Guid Id = Guid.Parse(btn.Tag.ToString());
            var obj = Doc.GHDoc.FindObject(Id, true);
            if (obj == null) {
                return;
            }
            var data = SelectedGeometry(obj.GetType(), true);

            if (data == null) {
                return;
            }
            if (data.Count == 0) {
                return;
            }

            Doc.SetParamData(obj.InstanceGuid, data);
            Doc.RunSolution();
        }

        /// <summary>
        /// Like the single pick, but with IsSingle false, so the user may select several Rhino
        /// objects for one parameter.
        /// </summary>
        private void SetMultiplyGeometryItemClick(object sender, RoutedEventArgs e) {
            if (!(sender is System.Windows.Controls.MenuItem item)) {
                return;
            }

            if(item.Tag == null) {
                return;
            }

            Guid Id = Guid.Parse(item.Tag.ToString());
            var obj = Doc.GHDoc.FindObject(Id, true);
            if (obj == null) {
                return;
            }
            var data = SelectedGeometry(obj.GetType(), false);

            if (data == null) {
                return;
            }
            if (data.Count == 0) {
                return;
            }

            Doc.SetParamData(obj.InstanceGuid, data);
            Doc.RunSolution();
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e) {

            if (!(sender is System.Windows.Controls.Primitives.ToggleButton tbtn)) {
                return;
            }

            tbtn.IsEnabled = true;
            // The button's context menu is opened by code, so PlacementTarget is set so that it
            // pops up at this button.
            var menu = ContextMenuService.GetContextMenu(tbtn);
            menu.PlacementTarget = tbtn;
            menu.IsOpen = true;

        }

        private void ClearDataItemClick(object sender, RoutedEventArgs e) {

            if(!(sender is System.Windows.Controls.MenuItem item)) {
                return;
            }
            if(item.Tag == null) {
                return;
            }
            Guid Id = Guid.Parse(item.Tag.ToString());
            var obj = Doc.GHDoc.FindObject(Id, true);
            // Removes the parameter's stored data, then expires it with a recompute so downstream
            // outputs update.
            Doc.GHDoc.ClearData(obj.InstanceGuid);
            obj.ExpireSolution(true);

            return;
        }
        #endregion

        #region FileOpen Event
        /// <summary>
        /// Loads a Grasshopper file in order: hide the document and release the old one, parse a
        /// temporary copy, then run the new solution. Parse and copy errors reach the caller, which
        /// shows them.
        /// </summary>
        private void LoadGHFile(string filePath) {
            IsDocLoad = false;

            if (Doc != null)
                Doc.Dispose();

            // The copy gets a fresh Guid name under the user's application data folder, so the
            // chosen file is never parsed in place and copies never collide.
            var TempPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Guid.NewGuid().ToString() + ".gh");
            System.IO.File.Copy(filePath, TempPath);

            var parser = new GH_Parser();
            try {
                Doc = parser.Load(TempPath);

                // A document with no inputs still becomes Doc, but IsDocLoad stays false.
                if (Doc.InputParams.Count != 0) {
                    IsDocLoad = true;
                }
            } finally {
                // The temporary copy is deleted even when parsing throws.
                System.IO.File.Delete(TempPath);
            }


            //Remove the File form the Last Load File List
            if (Grasshopper.Instances.MruServer != null) {
                // After the temporary copy is deleted, this drops recent-file entries whose files
                // no longer exist.
                Grasshopper.Instances.MruServer.ClearMissingRecords();
            }

            //Run Solution to the current Document
            Doc.RunSolution();
        }

        private void OpenGrasshopper_File(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            try {
                ofd.Filter = "Grasshopper File(*.gh)| *.gh";
                if (ofd.ShowDialog().Value) {
                    // The path is stored before loading, so Reload can retry it even if this load
                    // throws.
                    CurrentFilePath = ofd.FileName;
                    LoadGHFile(ofd.FileName);
                }
            } catch (Exception ex) {
                Dialogs.ShowMessage(ex.Message, "Message");
            }
        }
        #endregion

        #region Checklist Event

        private void CheckListCheckBox_Click(object sender, RoutedEventArgs e) {
            // Reruns the solution on every checklist click so outputs follow the new checked
            // state.
            Doc.RunSolution();
        }
        #endregion

        #region Menu Clear Event

        private void ClearFile_Click(object sender, RoutedEventArgs e) {
            if(Doc == null) {
                return;
            }

            // The document is disposed but stays assigned; CurrentFilePath null blocks Reload and
            // IsDocLoad false updates the UI.
            Doc.Dispose();
            CurrentFilePath = null;
            IsDocLoad = false;
        }

        #endregion

        #region DragCompleted Solution Event
        /// <summary>
        /// Writes the slider's current value to its binding source once the drag ends.
        /// </summary>
        private void slider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
            var x = sender as Slider;
            if (x != null)
                x.GetBindingExpression(Slider.ValueProperty).UpdateSource();
        }
        /// <summary>
        /// When the edit box beside a slider loses focus, the slider's value is written to its
        /// binding source. This only works when both are direct children of the same Grid;
        /// otherwise nothing happens.
        /// </summary>
        private void _editBox_LostFocus(object sender, RoutedEventArgs e) {
            var x = sender as TextBox;

            if(x != null) {
                var parent = VisualTreeHelper.GetParent(x) as Grid;
                if (parent != null) {

                    var slider = parent.Children.OfType<Slider>().FirstOrDefault();
                    if (slider != null) {
                        slider.GetBindingExpression(Slider.ValueProperty).UpdateSource();
                    }

                }
            }
        }
        #endregion




        #region Reload Event
        /// <summary>
        /// Reloads the last opened path through the same load routine. A path that no longer exists
        /// shows a message, and a null path after Clear does nothing.
        /// </summary>
        private void ReloadMenuItem_Click(object sender, RoutedEventArgs e) {
            if(CurrentFilePath != null) {
                if (File.Exists(CurrentFilePath)) {
                    try {
                        LoadGHFile(CurrentFilePath);
                    } catch (Exception ex) {
                        Dialogs.ShowMessage(ex.Message, "Message");
                    }
                } else {
                    Dialogs.ShowMessage(CurrentFilePath + " not found","消息");
                }
            }
        }

        #endregion
    }

}
