/*
 * Renders the administrator Template Settings page for an AdminViewModel: a translated breadcrumb,
 * a search box, and inside #template-list one card per Template in Model.ModelList, each with
 * thumbnail, description, a form of colour checkboxes, Headers and Footers buttons, and two hidden
 * panels. Whether each button shows depends on how many TemplateSetting rows in
 * Model.FilterView.ModelList belong to that card's template. The form runs through the tag helper
 * scope manager, whose Begin and End must bracket it. A JS section, placed by the layout, reloads
 * the card list on search and fetches, shows and saves header and footer settings in the panels
 * over AJAX.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Http;
    using Drabenia.Areas.Administrator.Models;
    using DrabeniaClassLibrary.Models.Drabenia;
    using Drabenia.Models;
    using DrabeniaGlobalization;
    using Drabenia.Messages;

#line hidden
    /// <summary>
    /// The Identifier metadata ties this class to the view path that the assembly-level
    /// RazorCompiledItem entry also registers, so the view engine finds it by that path.
    /// CreateNewOnMetadataUpdate makes edits applied while the app runs create a new type rather
    /// than change this one in place.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Administrator/Views/Manage/TemplateSettings.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Administrator_Views_Manage_TemplateSettings : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Drabenia.Areas.Administrator.Models.AdminViewModel>
    {
        /// <summary>
        /// This is the static class="shop__filter" attribute given to the form around the color
        /// checkboxes.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("shop__filter"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Points at the context of the form element being processed; Begin replaces it and End
        /// puts back the enclosing one, so it is valid only between those two calls and is
        /// reassigned for every template card.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner per page instance, reused for the form on every card in the loop.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        /// <summary>
        /// Stays null until the property below is first read, so a page that lists no templates
        /// never builds a scope manager.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The scope manager is created on first use and bound to this page's start and end writing
        /// scopes. Every Begin then pairs with an End on the same instance.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    // Passing the page's own scope methods lets Begin send writes from the form
                    // body into a buffer and lets End return output to the page writer.
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        #pragma warning restore 0169
        /// <summary>
        /// Replaced with a fresh instance on every template card, so no form helper state carries
        /// from one card to the next.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        /// <summary>
        /// Attached to the same form; it writes content that other helpers queued for the end of
        /// the form, ahead of the closing tag.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page top to bottom: translations and the setting list are built once before
        /// any markup, each template then writes its card, form and panels, and the JS section is
        /// registered last. In that script a Headers or Footers click hides every
        /// .formcard-settings panel and, only if the clicked template's panel was hidden, POSTs
        /// TemplateId to load it, so at most one panel is open and a second click closes it. A
        /// response is shown only when its #Result element holds Success; Error shows the response
        /// as a notice. Clicks on .chk-setting are delegated through body, so elements inserted
        /// later also respond.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 2 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
  
    // The translation dictionary is loaded on every render, using the domain and the profile
    // language. Model.UserProfile must not be null.
    Dictionary<string, string> translations = Translation.GetDocument(Drabenia.Models.HostContext.GetTranslationFilePath(Model.DomainName, Model.UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
    // Every item in FilterView.ModelList must be a TemplateSetting, or Cast throws
    // InvalidCastException when the list is enumerated. Each setting also needs a non-null
    // Template, because the Headers and Footers tests below read t.Template.TemplateId.
    List<TemplateSetting> settingList = Model.FilterView.ModelList.Cast<TemplateSetting>().ToList();

#line default
#line hidden
#nullable disable
            // Only the first breadcrumb label goes through the translation dictionary; the page
            // title and the second crumb are fixed English text.
            WriteLiteral("\r\n<div class=\"page-header\">\r\n    <h1 class=\"page-title\">Template Settings</h1>\r\n    <div>\r\n        <ol class=\"breadcrumb\">\r\n            <li class=\"breadcrumb-item\"><a href=\"javascript:void(0)\">");
#nullable restore
#line 10 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                // Write HTML-encodes the translated text, so a
                                                                // translation containing markup is shown literally.
                                                                Write(Translation.Translate(translations, "Manage"));

#line default
#line hidden
#nullable disable
            // Includes #search-text, which the script reads when Enter is pressed, and opens
            // #template-list, whose inner HTML a search response replaces; everything inside it,
            // including any open setting panel, is discarded on each search.
            WriteLiteral("</a></li>\r\n            <li class=\"breadcrumb-item\"><a href=\"/Administrator/Manage/TemplateSettings\">Template Settings</a></li>\r\n        </ol>\r\n    </div>\r\n</div>\r\n\r\n <div class=\"row\">\r\n            <div class=\"col-xl-12\">\r\n                <div class=\"card p-0\">\r\n                    <div class=\"card-body p-4\">\r\n                        <div class=\"row\">\r\n                            <div class=\"col-xl-5 col-lg-8 col-md-8 col-sm-8\">\r\n                                <div class=\"input-group d-flex w-100 float-start\">\r\n                                    <input type=\"text\" class=\"form-control border-end-0 my-2\" id=\"search-text\" placeholder=\"Search ...\">\r\n                                    <button class=\"btn input-group-text bg-transparent border-start-0 text-muted my-2\">\r\n                                        <i class=\"fe fe-search text-muted\" aria-hidden=\"true\"></i>\r\n                                    </button>\r\n                                </div>\r\n                            </div>\r\n                " +
"            \r\n                        </div>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n\r\n<div class=\"tab-content\">\r\n    <div class=\"tab-pane active\" id=\"tab-12\">\r\n         <div class=\"row\" id=\"template-list\">\r\n");
#nullable restore
#line 38 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
             // The cards come from Model.ModelList, while the settings come from
             // Model.FilterView.ModelList. An empty ModelList shows the no-records card even when
             // settings exist.
             if (Model.ModelList.Count == 0)
            {

#line default
#line hidden
#nullable disable
            // A single full-width card takes the place of the whole list when there are no
            // templates.
            WriteLiteral("                <div class=\"col-12\">\r\n                    <div class=\"card\">\r\n                        <div class=\"card-body\">");
#nullable restore
#line 40 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                // The key must match the dictionary entry character
                                                // for character, or the lookup does not find this
                                                // text.
                                                Write(Translation.Translate(translations, "No records was founded"));

#line default
#line hidden
#nullable disable
            // Closes the no-records card; nothing else is written inside #template-list in this
            // branch.
            WriteLiteral("</div>\r\n                    </div>\r\n                </div>\r\n");
#nullable restore
#line 42 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
            }
            else
            {
                // The foreach casts each element to Template, so a non-Template item throws here.
                foreach(Template template in Model.ModelList)
                {

#line default
#line hidden
#nullable disable
            // Each template opens a full-width card whose header shows its name.
            WriteLiteral("                    <div class=\"col-xl-12 col-lg-12 col-md-12\">\r\n                        <div class=\"card\">\r\n                            <div class=\"card-header\"><h3 class=\"fw-bold fs-30 mb-3\">");
#nullable restore
#line 46 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                // Write HTML-encodes the template name, so markup in
                                                                                // it shows as text.
                                                                                Write(template.TemplateName);

#line default
#line hidden
#nullable disable
            // The three icon links and the image link carry fixed hrefs, identical on every card
            // and independent of TemplateId.
            WriteLiteral("</h3></div>\r\n                            <div class=\"card-body\">\r\n                                <div class=\"row g-0\">\r\n                                    <div class=\"col-xl-3 col-lg-12 col-md-12\">\r\n                                        <div class=\"product-list\">\r\n                                            <div class=\"product-image\">\r\n                                                <ul class=\"icons\">\r\n                                                    <li><a href=\"shop-description.html\" class=\"btn btn-primary\"><i class=\"fe fe-eye text-white \"></i></a></li>\r\n                                                    <li><a href=\"add-product.html\" class=\"btn btn-success\"><i class=\"fe fe-edit text-white \"></i></a></li>\r\n                                                    <li><a href=\"wishlist.html\" class=\"btn btn-danger\"><i class=\"fe fe-x text-white\"></i></a></li>\r\n                                                </ul>\r\n                                            </div>\r\n                                            <div class=\"br-be-0 br-te-0\">\r\n                     " +
"                           <a href=\"shop-description.html\"");
            // With zero values, this pair writes an empty class attribute on the image link.
            BeginWriteAttribute("class", " class=\"", 3821, "\"", 3829, 0);
            // Writes the closing quote of the class attribute before the tag is closed.
            EndWriteAttribute();
            WriteLiteral(">\r\n");
#nullable restore
#line 59 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                     // Only a null ThumbPhoto falls back to the bundled
                                                     // placeholder image.
                                                     if (template.ThumbPhoto == null)
                                                    {

#line default
#line hidden
#nullable disable
            // A fixed placeholder path is used, so every template without a photo shows the same
            // image.
            WriteLiteral(" <img src=\"/Administrator/assets/images/pngs/9.jpg\" alt=\"img\" class=\"cover-image br-7 w-100\"> ");
#nullable restore
#line 59 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                                          
                                                    }
                                                    else
                                                    {

#line default
#line hidden
#nullable disable
            // Opens the image tag for an uploaded photo; its src follows as an attribute built
            // from parts.
            WriteLiteral(" <img");
            // src is assembled from two values: e.g. ThumbPhoto x&y.png gives
            // src="/templates/thumbphotos/x&amp;y.png", which the browser reads back as
            // /templates/thumbphotos/x&y.png. A ThumbPhoto that is empty but not null still takes
            // this branch and leaves the bare folder path as src.
            BeginWriteAttribute("src", " src=\"", 4076, "\"", 4125, 2);
            // true writes the folder prefix as it is, without encoding.
            WriteAttributeValue("", 4082, "/templates/thumbphotos/", 4082, 23, true);
#nullable restore
#line 63 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
// The final false marks the value as non-literal, so the file name is HTML-encoded before it is
// appended to "/templates/thumbphotos/".
WriteAttributeValue("", 4105, template.ThumbPhoto, 4105, 20, false);

#line default
#line hidden
#nullable disable
            // Closes the src attribute with its quote before the remaining attributes are written.
            EndWriteAttribute();
            // The alt text and classes repeat those of the placeholder branch, so both images lay
            // out the same way.
            WriteLiteral(" alt=\"img\" class=\"cover-image br-7 w-100\"> ");
#nullable restore
#line 63 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                                        
                                                    }

#line default
#line hidden
#nullable disable
            // Closes the image column and opens the column holding description, colour form and
            // buttons.
            WriteLiteral("                                                </a>\r\n                                            </div>\r\n                                        </div>\r\n                                    </div>\r\n                                    <div class=\"col-xl-9 col-lg-12 col-md-12 mt-auto\">\r\n                                        <div class=\"card-body\">\r\n                                            <p class=\"fs-16\">");
#nullable restore
#line 71 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                       // The description is HTML-encoded in the same way.
                                                       Write(template.TemplateDescription);

#line default
#line hidden
#nullable disable
            // Opens the wrapper that holds the form written by the tag helper block below.
            WriteLiteral("</p>\r\n                                        </div>\r\n                                        <div class=\"px-5 py-3\">\r\n                                            ");
            // Begin opens a writing scope that must be closed by the End call below. The lambda
            // renders the checkboxes only when the form's content is requested.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "ccbb1a0d24163a458d13371125ae50f925b07fb9ace4340c4e414f18d6a943e612597", async() => {
                // Three colour checkboxes share the name color, and azure starts checked; the
                // markup is the same on every card, and the script in this page reads none of
                // these inputs.
                WriteLiteral(@"
                                                <div class=""row gutters-xs"">
                                                    <div class=""col-auto"">
                                                        <label class=""colorinput"">
                                                            <input type=""checkbox"" name=""color"" value=""azure"" class=""colorinput-input"" checked>
                                                            <span class=""colorinput-color bg-azure""></span>
                                                        </label>
                                                    </div>
                                                    <div class=""col-auto"">
                                                        <label class=""colorinput"">
                                                            <input type=""checkbox"" name=""color"" value=""indigo"" class=""colorinput-input"">
                                                            <span class=""colorinput-color bg-indigo""></span>
                                                        </label>
     ");
                // Continues the same checkbox markup; splitting it over two writes does not change
                // the output.
                WriteLiteral(@"                                               </div>
                                                    <div class=""col-auto"">
                                                        <label class=""colorinput"">
                                                            <input type=""checkbox"" name=""color"" value=""purple"" class=""colorinput-input"">
                                                            <span class=""colorinput-color bg-purple""></span>
                                                        </label>
                                                    </div>
                                                </div>
                                            ");
            }
            );
            // CreateTagHelper builds the helper and gives it this page's view context before it is
            // registered.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            // Only helpers added to the context take part in RunAsync; one that is created but not
            // added leaves the form untouched.
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            // Both helpers share the one context, so they process the same form element and the
            // same output.
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The class attribute has to be added before RunAsync so the tag helpers see it while
            // they process.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // RunAsync initialises and then processes each added helper against the form's output,
            // which they may alter before it is written.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no tag helper has set the form's content, the lambda above runs here to supply
            // the checkbox markup.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                // Content is produced only here; if a helper already replaced it, the checkbox
                // markup is never rendered.
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished form: start tag with its class, content, and any content the
            // helpers placed before or after it.
            Write(__tagHelperExecutionContext.Output);
            // End restores the previous execution context. Skipping it would leave later output
            // inside the form's scope.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Closes the form wrapper and opens the row for the Headers and Footers buttons.
            WriteLiteral("\r\n                                        </div>\r\n                                        <div class=\"px-5\">\r\n");
#nullable restore
#line 104 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                             // The Headers button appears only when this template
                                             // has at least two header settings. With zero or one
                                             // there is no variant to choose. Type is matched
                                             // against the enum member's name as a string, so
                                             // renaming TemplateSettingType.Header hides every
                                             // Headers button. The whole settingList is scanned
                                             // once per template and again for footers.
                                             if (settingList.Where(t=>t.Template.TemplateId == template.TemplateId && t.Type == TemplateSettingType.Header.ToString()).Count() > 1)
                                            {

#line default
#line hidden
#nullable disable
            // The click handler reads data-id to build the panel id and to post TemplateId.
            WriteLiteral(" <a href=\"javascript:void(0);\" class=\"btn btn-primary mt-auto btn-template-headers\" data-id=\"");
#nullable restore
#line 105 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                               // The id is HTML-encoded here; the script reads it
                                                                                                                               // back with attr and sends it as TemplateId.
                                                                                                                               Write(template.TemplateId);

#line default
#line hidden
#nullable disable
            // Closes the Headers link; nothing takes its place when the button is hidden.
            WriteLiteral("\">Headers</a> ");
#nullable restore
#line 105 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                                                        
                                            }
                                            // Same test for footers: with settings for template 5
                                            // typed Footer, Footer and Header, this count is 2 so
                                            // Footers shows, while the header count is 1 so
                                            // Headers stays hidden. Type is compared ordinally, so
                                            // a stored value differing only in case from the enum
                                            // name is not counted.
                                            if (settingList.Where(t => t.Template.TemplateId == template.TemplateId && t.Type == TemplateSettingType.Footer.ToString()).Count() > 1)
                                            {

#line default
#line hidden
#nullable disable
            // The script sends this data-id to TemplateSettingsFooters and uses it to find the
            // footer panel.
            WriteLiteral(" <a href=\"javascript:void(0);\" class=\"btn btn-primary mt-auto btn-template-footers\" data-id=\"");
#nullable restore
#line 108 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                               Write(template.TemplateId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\">Footers</a> ");
#nullable restore
#line 108 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                                                                                                                                                        
                                            }

#line default
#line hidden
#nullable disable
            // Closes the card and opens the header panel as its sibling inside #template-list, so
            // the panel lies in the area a search replaces.
            WriteLiteral("                                        </div>\r\n                                    </div>\r\n                                </div>\r\n                            </div>\r\n                        </div>\r\n                    \r\n                    </div>\r\n                    <div class=\"formcard-settings\"");
            // Both panels start hidden, and the script relies on display:none to tell that a panel
            // is closed.
            BeginWriteAttribute("id", " id=\"", 7715, "\"", 7759, 2);
            // The "formcard-headers-" prefix must match "#formcard-" + type + "-" in the script,
            // with type "headers". Otherwise the loaded panel HTML has no element to go into.
            WriteAttributeValue("", 7720, "formcard-headers-", 7720, 17, true);
#nullable restore
#line 123 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
// TemplateId 7 gives id="formcard-headers-7", which the script reaches as "#formcard-" + "headers"
// + "-" + "7" and fills with the panel response.
WriteAttributeValue("", 7737, template.TemplateId, 7737, 22, false);

#line default
#line hidden
#nullable disable
            // Closes the id attribute before the inline style is written.
            EndWriteAttribute();
            // The inline display:none is what the click handler tests; it closes the header panel
            // and opens the footer panel.
            WriteLiteral(" style=\"display:none;\"></div>\r\n                    <div class=\"formcard-settings\"");
            BeginWriteAttribute("id", " id=\"", 7841, "\"", 7885, 2);
            // Same rule as the header panel: this prefix must match the script's "#formcard-" +
            // type + "-" with type "footers".
            WriteAttributeValue("", 7846, "formcard-footers-", 7846, 17, true);
#nullable restore
#line 124 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
// TemplateId 7 gives id="formcard-footers-7", the element the footer click handler checks and
// GetSettings fills.
WriteAttributeValue("", 7863, template.TemplateId, 7863, 22, false);

#line default
#line hidden
#nullable disable
            // Closes the footer panel's id attribute.
            EndWriteAttribute();
            // Both panels are written for every template, even when its button is hidden, so each
            // card always has two empty hidden targets.
            WriteLiteral(" style=\"display:none;\"></div>\r\n");
#nullable restore
#line 125 "D:\Github\DrabeniaProAdmin\Areas\Administrator\Views\Manage\TemplateSettings.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            // Closes #template-list and the tab containers; the script's search and panel targets
            // all lie inside this markup.
            WriteLiteral("        </div>\r\n    </div>\r\n</div>\r\n");
            // The section is written wherever the layout renders "JS". The script there uses
            // jQuery and notificate, so both must already be loaded at that point.
            DefineSection("JS", async() => {
                // Pressing Enter (key code 13) in the search box requests this same action with
                // SearchText. GetTemplates keeps only the #template-list markup from the returned
                // page. When isAppend is false it replaces the current cards; when true it adds to
                // them.
                WriteLiteral("\r\n    <script>\r\n        $(\"#search-text\").on(\"keyup\", function(e){\r\n            if(e.which == 13) {\r\n                var searchText = $(\"#search-text\").val();\r\n                var url = \"/Administrator/Manage/TemplateSettings?SearchText=\"+encodeURIComponent(searchText);\r\n                GetTemplates(url, false);\r\n            }\r\n        });\r\n\r\n        function GetTemplates(url,isAppend){\r\n\t\t\t$.ajax({\r\n\t\t\t\ttype: \"GET\",\r\n\t\t\t\turl: url,\r\n\t\t\t\tdataType: \"html\",\r\n\t\t\t\tcache: false,\r\n\t\t\t\tsuccess: function (data) {\r\n                    var toAppendPages = $(\"<div />\").append(data).find(\"#template-list\").html();\r\n                    if(toAppendPages!=undefined && toAppendPages!=\"\"){\r\n                        var moreMessage = $(\"<div />\").append(data).find(\"#more-message\").val();\r\n                        if(isAppend){ \r\n                            $(\"#template-list\").append(toAppendPages);\r\n                        }else{ \r\n                            $(\"#template-list\").html(toAppendPages); \r\n                        }             " +
"           \r\n                        if (moreMessage == \"Finished\") {\r\n                            $(\"#show-more\").hide();\r\n                        } else {\r\n                            $(\"#show-more\").show();\r\n                        }\r\n                    }\r\n\t\t\t\t}\r\n\t\t\t});\r\n\t\t}\r\n\r\n        $(\"body\").on(\"click\", \".btn-template-headers\", function(){\r\n            var templateId = $(this).attr(\"data-id\");\r\n            var url = \"/Administrator/Manage/TemplateSettingsHeaders\";\r\n            if ($(\"#formcard-headers-\" + templateId).css(\"display\") == \"none\") {\r\n                $(\".formcard-settings\").hide(\"slow\");\r\n                GetSettings(url, templateId, \"headers\");    \r\n            } else {\r\n                $(\".formcard-settings\").hide(\"slow\");\r\n            }\r\n        });\r\n        \r\n        $(\"body\").on(\"click\", \".btn-template-footers\", function(){\r\n            var templateId = $(this).attr(\"data-id\");\r\n            var url = \"/Administrator/Manage/TemplateSettingsFooters\";\r\n          " +
"  if ($(\"#formcard-footers-\" + templateId).css(\"display\") == \"none\") {\r\n                $(\".formcard-settings\").hide(\"slow\");\r\n                GetSettings(url, templateId, \"footers\");    \r\n            } else {\r\n                $(\".formcard-settings\").hide(\"slow\");\r\n            }\r\n        });\r\n\r\n        $(\"body\").on(\"click\", \".chk-setting\", function(){\r\n            var settingId = $(this).attr(\"data-id\");\r\n            var templateId = $(this).attr(\"data-templateid\");\r\n            var type = $(this).attr(\"data-type\");\r\n            var url = \"/Administrator/Manage/TemplateSettingSave\";\r\n            var GetAction = \"\";\r\n            if (type == \"headers\") {\r\n                GetAction = \"/Administrator/Manage/TemplateSettingsHeaders\";\r\n            } else if (type == \"footers\") {\r\n                GetAction = \"/Administrator/Manage/TemplateSettingsFooters\";\r\n            }\r\n            SaveSettings(url, settingId, templateId, type, GetAction);\r\n        });\r\n\r\n        function GetSettings(url, templateId, type){\r\n     " +
"       var DATA = \"TemplateId=\" + templateId;\r\n            $.ajax({\r\n                type: \"POST\",\r\n                url: url,\r\n                dataType: \"html\",\r\n                data: DATA,\r\n                cache: false,\r\n                success: function (data) {\r\n                    var Result = $(\"<div />\").append(data).find(\"#Result\").html();\r\n                    if (Result == \"Success\") {\r\n                        $(\"#formcard-\" + type +\"-\" + templateId).html(data);\r\n                        $(\"#formcard-\" + type +\"-\" + templateId).show(\"slow\");\r\n                    } else if (Result == \"Error\") {\r\n                        notificate(\"error\", data, true);\r\n                    } else {\r\n                        notificate(\"error\", \"A server-related error has occurred!...\", true);\r\n                    }\r\n                },\r\n                error: function(){\r\n                    notificate(\"error\", \"A server-related error has occurred!\", true);\r\n                }\r\n            });\r\n        }\r\n        \r\n     " +
"   function SaveSettings(url, settingId, templateId, type, Action){\r\n            var DATA = \"SettingId=\" + settingId;\r\n            $.ajax({\r\n                type: \"POST\",\r\n                url: url,\r\n                dataType: \"html\",\r\n                data: DATA,\r\n                cache: false,\r\n                success: function (data) {\r\n                    var Result = $(\"<div />\").append(data).find(\"#Result\").html();\r\n                    if (Result == \"Success\") {\r\n                        notificate(\"success\", data, true);\r\n                        GetSettings(Action, templateId, type);\r\n                    } else if (Result == \"Error\") {\r\n                        notificate(\"error\", data, true);\r\n                    } else {\r\n                        notificate(\"error\", \"A server-related error has occurred!...\", true);\r\n                    }\r\n                },\r\n                error: function(){\r\n                    notificate(\"error\", \"A server-related error has occurred!\", true);\r\n                }\r\n      " +
"      });\r\n        }\r\n    </script>\r\n");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// The properties below are filled by the view activator before ExecuteAsync runs. Their
        /// setters are private.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Url is activated for the current request, so links it builds resolve against that
        /// request's route values.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Typed to AdminViewModel, so expression-based helpers on Html bind to this page's model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Drabenia.Areas.Administrator.Models.AdminViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
