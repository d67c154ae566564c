/*
 * Bindable entry from the library list. CreateTime, Cover and Name raise change notifications,
 * while Id and Description are plain properties. The two-argument constructor keeps the "*" cover
 * default unless CoverUrl is non-null.
 */
using System;
using JALRINIX.UI.Base;

namespace XPanel.Web.Data
{
    public class GrasshopperItem : NotifyBase
    {
        private DateTime createTime = DateTime.Now;
        private string cover = "*";
        private string name;

        public int Id { get; set; }

        public DateTime CreateTime { get => createTime; set => SetProperty(value, ref createTime); }

        public string Cover { get => cover; set => SetProperty(value, ref cover); }

        public string Name { get => name; set => SetProperty(value, ref name); }

        public string Description { get; set; }

        public GrasshopperItem() { }

        public GrasshopperItem(string Name,string CoverUrl=null)
        {
            this.Name = Name;
            if (CoverUrl != null) this.Cover = CoverUrl;
        }

    }
}
