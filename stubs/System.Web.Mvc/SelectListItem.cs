// Stand-in for ASP.NET MVC's SelectListItem (the web framework is not referenced here): one option of a drop-down list.
namespace System.Web.Mvc
{
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }
}
