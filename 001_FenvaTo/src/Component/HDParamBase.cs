/*
 * Base record mirroring a Grasshopper document object. It holds the owning GH_Document, the
 * object's Guid, a name, a type, a category and an Index, and it raises PropertyChanged when its
 * properties change. Setting IsDisplay looks the object up in the owner document by ComponentId,
 * shows or hides its preview, redraws the active Rhino document's views and then notifies
 * listeners. Equality and hashing rest only on ComponentId, so two records with the same Guid are
 * treated as the same item in sets and dictionaries.
 */
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Rhino;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenvaTo.Generic;
using Grasshopper.Kernel.Expressions;
using Rhino.Geometry;
using System.Runtime.InteropServices;

namespace FenvaTo.Component
{
    public class HDParamBase : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the document that DisplayGeometry searches. It is set once in the constructor,
        /// and its private setter stops subclasses from replacing it.
        /// </summary>
        public GH_Document Owner { get; private set; }

        /// <summary>
        /// 组件名
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// 组件类型
        /// </summary>
        public System.Type ComponentType { get; set; }

        /// <summary>
        /// 组件ID
        /// </summary>
        public Guid ComponentId { get; set; } = Guid.Empty;

        /// <summary>
        /// 分类
        /// </summary>
        public string Catagory { get; set; } = "Generic";

        /// <summary>
        /// 显示的索引
        /// </summary>
        public int Index { get; set; } = 0;

        /// <summary>
        /// The field starts true without running the setter, so construction neither changes the
        /// preview nor redraws.
        /// </summary>
        private bool isdisplay = true;

        /// <summary>
        /// 是否显示当前组件的值
        /// </summary>
        public bool IsDisplay
        {
            get => isdisplay;
            // The order is fixed: the preview is toggled first, then RhinoDoc.ActiveDoc redraws so
            // the change becomes visible, and only then are listeners told. The redraw targets the
            // active Rhino document, not Owner.
            set
            {
                isdisplay = value;
                DisplayGeometry(IsDisplay);
                RhinoDoc.ActiveDoc.Views.Redraw();
                OnPropertyChanged();
            }
        }

        public HDParamBase(GH_Document owner)
        {
            Owner = owner;
        }

        #region 通知接口

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so setters can call
        /// this with no argument. The null-conditional skips the call when there are no
        /// subscribers.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region 预览设置

        private void DisplayGeometry(bool isPreview)
        {
            // If no object with ComponentId is found, or the object is not an IGH_PreviewObject,
            // the pattern match fails and nothing changes. Otherwise Hidden becomes the inverse of
            // isPreview, so isPreview true gives Hidden false.
            if (Owner.FindObject(ComponentId, true) is IGH_PreviewObject paramCom)
                paramCom.Hidden = !isPreview;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// The hash follows ComponentId alone to stay consistent with Equals. Every record still
        /// holding Guid.Empty hashes the same.
        /// </summary>
        public override int GetHashCode()
        {
            return ComponentId.GetHashCode();
        }

        /// <summary>
        /// Any two HDParamBase instances, of whatever subclass, are equal when their ComponentIds
        /// match; all other properties are ignored. A null or non-HDParamBase argument returns
        /// false.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is not HDParamBase paramCom)
                return false;
            // 按 GUID 判断是否是同一个组件
            return paramCom.ComponentId == ComponentId;
        }
        #endregion
    }
}
