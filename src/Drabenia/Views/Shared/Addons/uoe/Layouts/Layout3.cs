/*
 * Renders a section as a three-column grid row: a narrow left column, a wide centre column and a
 * narrow right column, with each column filled from its own addon list on the dynamic model. For
 * each entry the page builds a ComponentViewModel that pairs the entry's two items with the page,
 * section, section URL, detail permalink and translations shared by the whole section. It then
 * invokes the view component named by the entry and writes that component's HTML inline.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Internal;
using Drabenia.Models;

namespace Drabenia.Views.Shared.Addons.uoe.Layouts
{
    public class Layout3 : RazorPage<dynamic>
    {
        /// <summary>
        /// Razor sets this helper before ExecuteAsync runs, and every column uses it to invoke its
        /// addons.
        /// </summary>
        [RazorInject]
        public IViewComponentHelper Component { get; private set; }

        public override async Task ExecuteAsync()
        {
            WriteLiteral("<div class=\"section-content\">\r\n    <div class=\"row\">\r\n        <div class=\"col-6 col-md-3\">\r\n");
            // Model is dynamic, so LeftAddons, Item1 and Item2 are resolved only at render time,
            // and a missing member fails there. Item1 supplies both AddonFile and the component
            // name.
            foreach (var item in Model.LeftAddons)
            {
                var componentModel = new ComponentViewModel
                {
                    AddonFile = item.Item1,
                    AddonSubFile = item.Item2,
                    Page = Model.Page,
                    Section = Model.Section,
                    SectionUrl = Model.SectionUrl,
                    Permalink = Model.DetailPermalink,
                    Translations = Model.Translations
                };
                // Each invocation is awaited before the next starts, so addons render one after
                // another in list order.
                Write(await Component.InvokeAsync(item.Item1.ComponentName, componentModel));
            }
            WriteLiteral("        </div>\r\n        <div class=\"col-12 col-md-6\">\r\n");
            // Builds each model the same way as the left column, but takes entries from
            // ContentAddons.
            foreach (var item in Model.ContentAddons)
            {
                var componentModel = new ComponentViewModel
                {
                    AddonFile = item.Item1,
                    AddonSubFile = item.Item2,
                    Page = Model.Page,
                    Section = Model.Section,
                    SectionUrl = Model.SectionUrl,
                    Permalink = Model.DetailPermalink,
                    Translations = Model.Translations
                };
                Write(await Component.InvokeAsync(item.Item1.ComponentName, componentModel));
            }
            WriteLiteral("        </div>\r\n        <div class=\"col-6 col-md-3\">\r\n");
            // Reads the right column's entries from RightAddons.
            foreach (var item in Model.RightAddons)
            {
                var componentModel = new ComponentViewModel
                {
                    AddonFile = item.Item1,
                    AddonSubFile = item.Item2,
                    Page = Model.Page,
                    Section = Model.Section,
                    SectionUrl = Model.SectionUrl,
                    Permalink = Model.DetailPermalink,
                    Translations = Model.Translations
                };
                Write(await Component.InvokeAsync(item.Item1.ComponentName, componentModel));
            }
            // Closes the right column, the row and the section wrapper opened at the start.
            WriteLiteral("        </div>\r\n    </div>\r\n</div>");
        }
    }
}
