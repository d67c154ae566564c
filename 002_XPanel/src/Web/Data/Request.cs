/*
 * Paging query sent as JSON; defaults request page 1 of 10 with an empty filter.
 */
namespace XPanel.Web.Data
{
    public class Request
    {
        public int PageSize { get; set; } = 10;
        public int CurrentPage { get; set; } = 1;
        public string Filter { get; set; } = "";
    }
}
