/*
 * View model behind the dockable panel. A .gh path can arrive through SetFile, the open-file
 * dialog, the remote library download, or reload, and every one of these ends in LoadGHFile.
 * LoadGHFile replaces HDGHDoc, binds the visible input and output params to grouped, sorted
 * collection views, and runs the solution. HDGHDoc is the state that every command reads. The bake
 * commands write output geometry into the active Rhino document inside undo records, and can also
 * group or block the result through scripted Rhino commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using JALRINIX.UI.Generic;
using FenvaTo;
using FenvaTo.Core.Base;
using Microsoft.Win32;
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using XPanel.Resources.Langs;
using XPanel.Web;
using XPanel.Web.Data;

namespace XPanel.View
{
    /// <summary>
    /// Rhino style panel view model
    /// </summary>
    public class RhinoXPanelViewModel : Rhino.UI.ViewModel
    {
        /// <summary>
        /// LoadGHFile leaves params whose group name equals this value, ignoring case, out of the
        /// panel lists.
        /// </summary>
        private readonly string IGNORE_GROUPNAME = "hidden";

        /// <summary>
        /// Set through SetProperty so bindings are notified. RhinoXPanel reads this to switch
        /// preview on or off when the panel is shown, hidden or closed.
        /// </summary>
        public HDGHDocument HDGHDoc { get => hdGhDoc; set => SetProperty(value, ref hdGhDoc); }
        public bool IsGroupParam
        {
            get => isGroupParam; set
            {
                SetProperty(value, ref isGroupParam);
            }
        }
        public CollectionViewSource InputCollectionViewSource { get => _inputCollectionViewSource; set => SetProperty(value, ref _inputCollectionViewSource); }
        public CollectionViewSource OutputCollectionViewSource { get => _outputCollectionViewSource; set => SetProperty(value, ref _outputCollectionViewSource); }
        public bool IsEnabledFromWebMenuItem { get; set; } = false;
        public string CurrentFileName { get => currentFileName; set => SetProperty(value, ref currentFileName); }
        public string CurrentFilePath { get => currentFilePath; set => SetProperty(value, ref currentFilePath); }
        /// <summary>
        /// True from SolutionStart until SolutionEnd of the current document.
        /// </summary>
        public bool IsRunning { get => isRunning; set => SetProperty(value, ref isRunning); }

        private HDGHDocument hdGhDoc = null;
        private bool isGroupParam = false;
        private CollectionViewSource _inputCollectionViewSource = new CollectionViewSource();
        private CollectionViewSource _outputCollectionViewSource = new CollectionViewSource();

        /// <summary>
        /// The constructor assigns each of these commands as a RelayCommand that wraps one of the
        /// private methods below.
        /// </summary>
        public System.Windows.Input.ICommand BakeBtbClickCommand { get; set; } = null;

        public System.Windows.Input.ICommand OpenGrasshopperFileCommand { get; set; } = null;

        public System.Windows.Input.ICommand ClearFileMethodItemCommand { get; set; } = null;

        public System.Windows.Input.ICommand ReloadFileBtnClickCommand { get; set; }=null;

        public System.Windows.Input.ICommand LoadFromRemoteCommand { get; set; }=null;

        public System.Windows.Input.ICommand ZoomExtendAllCommand { get; set; }=null;

        public System.Windows.Input.ICommand BakeAllCommand { get; set; } = null;

        public System.Windows.Input.ICommand BakeAsGroupCommand { get; set; } = null;
        public System.Windows.Input.ICommand BakeAsBlockCommand { get; set; } = null;

        private string currentFileName = "";
        private string currentFilePath = "";
        private bool isRunning = false;

        public RhinoXPanelViewModel()
        {
            OpenGrasshopperFileCommand = new RelayCommand(OpenGrasshopperFileMethod);
            ClearFileMethodItemCommand = new RelayCommand(ClearFileMethod);
            ReloadFileBtnClickCommand = new RelayCommand(ReloadButtonClickMethod);
            LoadFromRemoteCommand = new RelayCommand(LoadFromRemoteMethod);
            ZoomExtendAllCommand = new RelayCommand(ZoomExtendAllMethod);
            BakeAllCommand = new RelayCommand(BakeAllMethod);
            BakeAsGroupCommand = new RelayCommand(BakeAsGroupMethod);
            BakeAsBlockCommand = new RelayCommand(BakeAsBlockMethod);
            BakeBtbClickCommand = new RelayCommand(BakeBtbClickMethod);

            // Groups rows by each param's Group and orders the sections by Group.Name. These
            // descriptions are set once and still apply after LoadGHFile replaces Source.
            InputCollectionViewSource.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            InputCollectionViewSource.SortDescriptions.Add(new SortDescription("Group.Name", ListSortDirection.Ascending));

            OutputCollectionViewSource.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            OutputCollectionViewSource.SortDescriptions.Add(new SortDescription("Group.Name", ListSortDirection.Ascending));
        }

        public void SetFile(string FilePath)
        {
            // Path and name are stored before loading, so they remain even if the load fails. For
            // example, "C:\a\b.gh" gives the name "b.gh".
            CurrentFilePath = FilePath;
            CurrentFileName = Path.GetFileName(FilePath);
            LoadGHFile(FilePath);
        }

        private void LoadFromRemoteMethod(object obj)
        {
            GHLibraryDialog ghLibraryDialog = new GHLibraryDialog();
            var helper = new System.Windows.Interop.WindowInteropHelper(ghLibraryDialog);
            // Setting the owner through interop keeps the WPF dialog tied to the Rhino main
            // window.
            helper.Owner = RhinoApp.MainWindowHandle();
            if ((bool)ghLibraryDialog.ShowDialog())
            {
                try
                {
                    GrasshopperItem selectItem = ghLibraryDialog.SelectedItem;
                    if (selectItem == null) return;
                    // The display name comes from the library item straight away. CurrentFilePath
                    // changes only when the download callback runs.
                    CurrentFileName = selectItem.Name;
                    string downLoadUrl = $"{Properties.Settings.Default.baseUrl}/grasshopper/download/{selectItem.Id}";
                    // A GUID-based name in the temp folder keeps each download from colliding with
                    // an earlier one.
                    string tmpFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gh");
                    // The download runs asynchronously, and HDWebClient reports its own failures.
                    // The catch below therefore covers only the steps before this call.
                    HDWebClient.Instance.DownloadGrasshopperFileAsync(downLoadUrl, tmpFilePath, (string filePath) =>
                    {
                        CurrentFilePath = filePath;
                        LoadGHFile(filePath);
                    });
                }
                catch (Exception ex)
                {
                    Dialogs.ShowMessage(ex.Message, Language.Message);
                }
            }
        }

        private void BakeBtbClickMethod(object obj)
        {
            // The command parameter must be an OutputParam. Any other value, or having no loaded
            // document, makes the click do nothing.
            if (!(obj is FenvaTo.Core.OutputParam param) || HDGHDoc == null) return;
            List<Guid> guids = new List<Guid>();
            HDGHDoc.BakeGeometry(param.ComponentId, ref guids);
            RhinoDoc.ActiveDoc?.Views.Redraw();
        }

        private void BakeAsBlockMethod(object obj)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return;
            // A single undo record covers both the bake and the block creation. EndUndoRecord is
            // called only when BeginUndoRecord returned a non-zero serial.
            var undoSn = doc.BeginUndoRecord("Back as block");
            var objs = BakeAllParam();
            doc.Objects.Select(objs);
            // Runs Rhino's Block command on the freshly selected objects. If the script returns
            // false, the baked objects are deleted so that no loose geometry is left behind.
            bool hasGroup = RhinoApp.RunScript("!_block", false);
            if (!hasGroup)
            {
                doc.Objects.Delete(objs, true);
            }
            if (undoSn != 0) doc.EndUndoRecord(undoSn);
        }

        private void BakeAsGroupMethod(object obj)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return;
            var undoSn = doc.BeginUndoRecord("Back as group");
            var objs = BakeAllParam(); doc.Objects.Select(objs);
            // The result of the Group script is not checked, so the baked objects remain even if
            // grouping does not complete.
            RhinoApp.RunScript("!_group", false);
            if (undoSn != 0) doc.EndUndoRecord(undoSn);
        }

        private void BakeAllMethod(object obj)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return;
            var undoSn = doc.BeginUndoRecord("Back geometry");
            var objs = BakeAllParam();
            doc.Views.Redraw();
            if (undoSn != 0) doc.EndUndoRecord(undoSn);
        }

        /// <summary>
        /// Iterates HDGHDoc.OutputParams directly, so params in the ignored group are baked too,
        /// even though they are missing from the panel lists.
        /// </summary>
        private List<Guid> BakeAllParam()
        {
            List<Guid> objs = new List<Guid>();
            // When HDGHDoc is null, the lifted comparison i < null is false. The loop then never
            // runs and an empty list is returned.
            for (int i = 0; i < HDGHDoc?.OutputParams.Count; i++)
            {
                // A fresh list for each param means every BakeGeometry call's ids are appended
                // exactly once.
                List<Guid> guids = new List<Guid>();
                var param = HDGHDoc.OutputParams[i];
                HDGHDoc.BakeGeometry(param.ComponentId, ref guids);
                objs.AddRange(guids);
            }
            return objs;
        }

        private void ZoomExtendAllMethod(object obj)
        {
            Rhino.Geometry.BoundingBox bbox = Rhino.Geometry.BoundingBox.Empty;
            for (int i = 0; i < HDGHDoc?.OutputParams.Count; i++)
            {
                var param = HDGHDoc.OutputParams[i];
                // Params whose component is not found, or is not a preview object, are skipped.
                // The others add their clipping box to the running union.
                if (!(HDGHDoc.GHDoc.FindObject(param.ComponentId, true) is Grasshopper.Kernel.IGH_PreviewObject previewObj)) continue;
                bbox.Union(previewObj.ClippingBox);
            }
            Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bbox);
        }

        /// <summary>
        /// 加载GH文件分析衍生参数
        /// </summary>
        /// <param name="filePath"></param>
        private void LoadGHFile(string filePath)
        {
            // The parser loads a GUID-named copy in roaming AppData rather than the chosen file
            // itself.
            string dependPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid().ToString() + ".gh");
            try
            {
                // The old document is disposed and cleared first, so a failed load leaves HDGHDoc
                // null instead of the previous file.
                HDGHDoc?.Dispose();
                HDGHDoc = null;
                File.Copy(filePath, dependPath);
                var parser = new GH_Parser();
                HDGHDoc = parser.Load(dependPath, null, HGHDisplayMode.Web, true);

                // Keeps params that have no group, and params whose group name is anything other
                // than the ignored name. For example, group "Hidden" is dropped, while "Inputs"
                // and ungrouped params stay.
                var Inputs = HDGHDoc.InputParams.Where(p => p?.Group?.Name == null || !p.Group.Name.Equals(IGNORE_GROUPNAME, StringComparison.OrdinalIgnoreCase)).ToList();
                var Outputs = HDGHDoc.OutputParams.Where(p => p?.Group?.Name == null || !p.Group.Name.Equals(IGNORE_GROUPNAME, StringComparison.OrdinalIgnoreCase)).ToList();
                InputCollectionViewSource.Source = Inputs;
                OutputCollectionViewSource.Source = Outputs;
                InputCollectionViewSource.View.Refresh();

                // Handlers are attached before RunSolution, so IsRunning and the redraws already
                // cover the first solve.
                HDGHDoc.SolutionEnd += HDGHDoc_SolutionEnd;
                HDGHDoc.SolutionStart += HDGHDoc_SolutionStart;
                HDGHDoc.RunSolution();
                File.Delete(dependPath);
                // 刷新最近文件列表
                if (Grasshopper.Instances.MruServer != null)
                Grasshopper.Instances.MruServer.ClearMissingRecords();
            }
            catch (Exception ex)
            {
                // On failure, the partially loaded document is emptied and disposed, the copy is
                // removed, and the message goes to the Rhino command line.
                HDGHDoc?.InputParams.Clear();
                HDGHDoc?.OutputParams.Clear();
                HDGHDoc?.Dispose();
                HDGHDoc = null;
                File.Delete(dependPath);
                RhinoApp.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Redraws so that preview geometry reflects the solution starting.
        /// </summary>
        private void HDGHDoc_SolutionStart(object sender, EventArgs e)
        {
            IsRunning = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Redraws so that the finished solution's preview appears in the viewports.
        /// </summary>
        private void HDGHDoc_SolutionEnd(object sender, EventArgs e)
        {
            IsRunning = false;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// 打开Grasshopper文件事件
        /// </summary>
        /// <param name="sender"></param>
        private void OpenGrasshopperFileMethod(object sender)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            try
            {
                // Limits the dialog to binary .gh files.
                openFileDialog.Filter = "Grasshopper Binary(*.gh)| *.gh";
                if ((bool)openFileDialog.ShowDialog())
                {
                    CurrentFilePath = openFileDialog.FileName;
                    CurrentFileName = new FileInfo(openFileDialog.FileName).Name;
                    LoadGHFile(openFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                Dialogs.ShowMessage(ex.Message, Language.Message);
            }
        }

        /// <summary>
        /// Clears the file state and unbinds both lists. The redraw then removes the disposed
        /// document's preview.
        /// </summary>
        private void ClearFileMethod(object sender)
        {
            CurrentFileName = "";
            HDGHDoc?.Dispose();
            HDGHDoc = null;
            CurrentFilePath = "";
            OutputCollectionViewSource.Source = null;
            InputCollectionViewSource.Source = null;
            RhinoDoc.ActiveDoc?.Views.Redraw();
        }

        private void ReloadButtonClickMethod(object sender)
        {
            // Reload needs a non-blank stored path. If the file has since disappeared, a localized
            // message with the path formatted into it is shown instead.
            if (CurrentFilePath != null && CurrentFilePath.Trim() != "")
            {
                if (File.Exists(CurrentFilePath))
                {
                    LoadGHFile(CurrentFilePath);
                }
                else
                {
                    Dialogs.ShowMessage(string.Format(Language.FileNotFound, CurrentFilePath), Language.Message);
                }
            }
        }

    }
}
