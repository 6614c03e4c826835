/*
 * Describes a navigation menu as a tree for JSON. SchemeMenuViewModel holds one top menu entry and
 * a list of submenus. Each submenu carries its own detail entry, a child menu entry and a list of
 * child submenus, and each child submenu wraps one child detail entry. The constructors create
 * these nested objects and empty lists up front, so a freshly built tree has no null branches
 * until code or deserialization replaces them. Each item has order, visibility, internal and
 * external flags, a link and a name. Disabled is a string rather than a bool in every item type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class SchemeMenuViewModel
    {
        /// <summary>
        /// Starts with a blank menu entry and an empty submenu list, so callers can add submenus
        /// without a null check.
        /// </summary>
        public SchemeMenuViewModel()
        {
            this.Menu = new MenuMenuViewModel();
            this.Submenu = new List<SubmenuMenuViewModel>();
        }

        [JsonProperty("menu")]
        public MenuMenuViewModel Menu { get; set; }

        [JsonProperty("submenu")]
        public List<SubmenuMenuViewModel> Submenu { get; set; }

    }

    public class MenuMenuViewModel
    {
        [JsonProperty("ismenu")]
        public bool Ismenu { get; set; }

        [JsonProperty("internal")]
        public bool Internal { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Order is a long. Nothing in these types sorts by it.
        /// </summary>
        [JsonProperty("order")]
        public long Order { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// This is a string, unlike the bool flags beside it, so its JSON value is carried as text.
        /// </summary>
        [JsonProperty("disabled")]
        public string Disabled { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }

    }

    public class DetailMenuViewModel
    {
        /// <summary>
        /// Presets an icon class so a detail entry shows a default icon. A JSON icon value, or a
        /// later assignment, replaces it.
        /// </summary>
        public DetailMenuViewModel()
        {
            this.Icon = "mdi mdi-circle";
        }

        [JsonProperty("order")]
        public long Order { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }

        [JsonProperty("internal")]
        public bool Internal { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("disabled")]
        public string Disabled { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }
    }


    public class ChildmenuMenuViewModel
    {
        [JsonProperty("order")]
        public long Order { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }

        [JsonProperty("internal")]
        public bool Internal { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("disabled")]
        public string Disabled { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }
    }

    /// <summary>
    /// Has the same fields as ChildmenuMenuViewModel except that it has no icon.
    /// </summary>
    public class ChilddetailMenuViewModel
    {
        [JsonProperty("order")]
        public long Order { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }

        [JsonProperty("internal")]
        public bool Internal { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("disabled")]
        public string Disabled { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }
    }

    public class ChildsubmenuMenuViewModel
    {
        /// <summary>
        /// Creates the wrapped child detail up front, so the childdetail branch is never null on a
        /// new instance.
        /// </summary>
        public ChildsubmenuMenuViewModel()
        {
            this.Childdetail = new ChilddetailMenuViewModel();
        }

        [JsonProperty("childdetail")]
        public ChilddetailMenuViewModel Childdetail { get; set; }
    }

    public class SubmenuMenuViewModel
    {
        /// <summary>
        /// Pre-builds the detail, the child menu and an empty child submenu list. Because the list
        /// is typed as IEnumerable, callers adding to it must cast or replace it.
        /// </summary>
        public SubmenuMenuViewModel()
        {
            this.Detail = new DetailMenuViewModel();
            this.Childmenu = new ChildmenuMenuViewModel();
            this.Childsubmenu = new List<ChildsubmenuMenuViewModel>();
        }

        [JsonProperty("detail")]
        public DetailMenuViewModel Detail { get; set; }

        [JsonProperty("childmenu")]
        public ChildmenuMenuViewModel Childmenu { get; set; }

        [JsonProperty("childsubmenu")]
        public IEnumerable<ChildsubmenuMenuViewModel> Childsubmenu { get; set; }
    }
}
