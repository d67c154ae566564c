/*
 * Respond wraps the RespondBody parsed from the list endpoint. Before parsing, the defaults give
 * one page, zero items and an empty, non-null Items list.
 */
using System.Collections.Generic;

namespace XPanel.Web.Data
{
    public class Respond
    {
        public RespondBody Body { get; set; } = new RespondBody();
    }
    public class RespondBody
    {
        public int TotalPage { get; set; } = 1;
        public int TotalNum { get; set; } = 0;
        public int CurrentPage { get; set; } = 1;
        public List<GrasshopperItem> Items { get; set; }= new List<GrasshopperItem>();
    }
}
