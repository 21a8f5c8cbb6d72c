/*
 * Renders one page section as an HTML fragment: a row with a wide content column and a narrower
 * right column, followed by a footer row. Each region is filled by walking a list on the dynamic
 * Model (ContentAddons, RightAddons, FooterAddons). For each entry it builds a ComponentViewModel
 * that pairs the entry's two values with page-wide values from the Model, then invokes the view
 * component named by the entry's first value. Markup and component output are appended strictly in
 * sequence, so the loop order and each list's order decide the order on the page.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Dynamic;
    using System.Net.Http;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Antiforgery;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Http.Headers;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Infrastructure;
    using Microsoft.AspNetCore.Mvc.ModelBinding;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Routing;
    using Drabenia.Models;
    using DrabeniaClassLibrary.Models;
    
    #line default
    #line hidden
    // Ties this class to its view path. The second attribute makes hot reload create a new type
    // when the view changes, instead of patching this one.
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Addons/Default/Layouts/_layout10.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Shared_Addons_Default_Layouts__layout10 : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole fragment top to bottom in one pass. Because Model is dynamic, a missing
        /// member or a wrong member type fails only at runtime, inside this method.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
// Opens the section wrapper, the first row and the content column. The matching closing tags are
// written after the loop, so they must stay paired with it.
WriteLiteral("<div class=\"section-content\">\r\n    <div class=\"row\">\r\n        <div class=\"col-12 col-sm-6 col-lg-8\">\r\n");
            
            #nullable restore
            
            #line 4 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
              
                // An empty list writes no components but still leaves the empty column markup in
                // place. A null list throws when the loop starts, and nothing from that point on
                // is written.
                foreach (var item in Model.ContentAddons)
                {
                

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 7 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                     // A fresh view model is built per entry, so one component cannot change what
                     // the next one receives. Only AddonFile and AddonSubFile differ between
                     // entries. For example, two entries give two models with the same Page,
                     // Section, SectionUrl, Permalink and Translations.
                     var cmp = new ComponentViewModel()
                    {
                        AddonFile = item.Item1,
                        AddonSubFile = item.Item2,
                        Page = Model.Page,
                        Section = Model.Section,
                        SectionUrl = Model.SectionUrl,
                        Permalink = Model.DetailPermalink,
                        Translations = Model.Translations
                    };

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 16 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
 // Each component is awaited before the next one starts, so its HTML lands in list order. The
 // first item value serves both as AddonFile and as the source of the component name.
 Write(await Component.InvokeAsync(item.Item1.ComponentName, cmp));

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 16 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                                                                  
                }
            
            
            #line default
            #line hidden
            
            #nullable restore
// Closes the content column and opens the right column in the same row.
WriteLiteral("        </div>\r\n        <div class=\"col-6 col-lg-4\">\r\n");
            
            #nullable restore
            
            #line 19 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
              
                // Follows the same per-entry pattern as the content loop, using the right-column
                // list.
                foreach (var item in Model.RightAddons)
                {
                

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 22 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                     var cmp = new ComponentViewModel()
                    {
                        AddonFile = item.Item1,
                        AddonSubFile = item.Item2,
                        Page = Model.Page,
                        Section = Model.Section,
                        SectionUrl = Model.SectionUrl,
                        Permalink = Model.DetailPermalink,
                        Translations = Model.Translations
                    };

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 31 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
           // If an entry's component name does not resolve to a registered view component, the
           // call fails, and no later entries are rendered.
           Write(await Component.InvokeAsync(item.Item1.ComponentName, cmp));

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 31 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                                                                            
                }
            
            
            #line default
            #line hidden
            
            #nullable restore
// Closes the right column and the first row, then opens a separate full-width row for the footer
// entries.
WriteLiteral("        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n");
            
            #nullable restore
            
            #line 34 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
              
                // Follows the same pattern for the footer list. This runs last, so its components
                // appear below both columns.
                foreach (var item in Model.FooterAddons)
                {
                

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 37 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                     var cmp = new ComponentViewModel()
                    {
                        AddonFile = item.Item1,
                        AddonSubFile = item.Item2,
                        Page = Model.Page,
                        Section = Model.Section,
                        SectionUrl = Model.SectionUrl,
                        Permalink = Model.DetailPermalink,
                        Translations = Model.Translations
                    };

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 46 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
       Write(await Component.InvokeAsync(item.Item1.ComponentName, cmp));

            
            #line default
            #line hidden
            
            #nullable restore
            
            #line 46 "Views/Shared/Addons/Default/Layouts/_layout10.cshtml"
                                                                     
                }
            
            
            #line default
            #line hidden
            
            #nullable restore
// Closes the footer row and the outer section wrapper opened at the start.
WriteLiteral("    </div>\r\n</div>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        #nullable disable
        #nullable restore
        /// <summary>
        /// Set by the view activator before ExecuteAsync runs. Every loop above depends on this
        /// helper to render its entries.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
        #nullable disable
    }
}
#pragma warning restore 1591
