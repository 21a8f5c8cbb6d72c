/*
 * Renders the administrators' Sections page from an AdminViewModel whose ModelList holds Section
 * objects linked by SectionFatherId. ExecuteAsync writes its output in order: a page header with
 * add buttons, a hidden form for a new root section, a card tree at most five levels deep with a
 * hidden add form inside each top-level card, and then a JS section. The script fetches form
 * fields from /Administrator/Home/GetForm into the chosen hidden form. It then posts the filled
 * form to /Administrator/Page/SectionSave and reloads the page. Both form elements share one
 * tag-helper context and scope manager, so each Begin must be closed by End before the next form
 * starts.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
#nullable restore
#line 1 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
using Drabenia.Areas.Administrator.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
using Drabenia.Messages;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
using Drabenia.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
using DrabeniaGlobalization;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Razor page typed to AdminViewModel. The Identifier metadata registers it under the view path
    /// shown, which is how the view engine finds this class when a controller asks for that view.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Administrator/Views/Shared/ViewRes/Sections.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Administrator_Views_Shared_ViewRes_Sections : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Drabenia.Areas.Administrator.Models.AdminViewModel>
    {
        /// <summary>
        /// Static id and name attributes of the root add form. Their values never change, so they
        /// are built once for the type and shared by every render.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("add-section-form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", new global::Microsoft.AspNetCore.Html.HtmlString("add-section-form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Id and name for the add form inside each top-level card. Because they are static, every
        /// per-card form carries these same values. The script never looks those forms up by them;
        /// it reaches them through inner elements whose ids end with the section id.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("add-section-form0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", new global::Microsoft.AspNetCore.Html.HtmlString("add-section-form0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the form element being processed between a scope manager Begin and its End. It is
        /// reassigned for each form and restored by End.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the tag helpers attached to the current context. One instance serves both form
        /// sites on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first access and bound to the page's start and end writing-scope methods, so
        /// a form's child content is buffered instead of going straight to the response. Later
        /// accesses reuse the same manager, which keeps every Begin and End paired on one stack.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Reassigned with a fresh instance for every form element before it is added to that
        /// form's context. The field keeps only the latest one.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        /// <summary>
        /// Writes content that was registered for the end of a form just before that form's closing
        /// tag. Like the form helper, it is recreated for every form element.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Builds the whole page in one pass: model lists first, then literal markup and encoded
        /// values in document order, then the JS section for the layout. Model and
        /// Model.UserProfile are both dereferenced before any output is written, so a null in
        /// either throws a NullReferenceException.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 6 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
  
	// Loads the translation document chosen by the model's domain name and the user's language,
	// then turns it into a string dictionary over the system message list.
	Dictionary<String, String> LanguageDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath( Model.DomainName, Model.UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
	// The explicitly typed range variable makes this a Cast to Section, so any ModelList entry
	// that is not a Section throws InvalidCastException here. The list is materialised once, and
	// every later level filters it in memory.
	List<DrabeniaClassLibrary.Models.Drabenia.Section> allSections = (from DrabeniaClassLibrary.Models.Drabenia.Section m in Model.ModelList select m).ToList();
	// A father id of 0 marks a root section, and these roots drive the outer loop. If the list is
	// empty, only the header, the root add form and the script are rendered.
	List<DrabeniaClassLibrary.Models.Drabenia.Section> fatherSections = (from m in allSections where m.SectionFatherId == 0 select m).ToList();

	// Assembly-qualified name of Section. Both GetForm request bodies send it as fullName.
	String FullName = typeof(DrabeniaClassLibrary.Models.Drabenia.Section).AssemblyQualifiedName;

#line default
#line hidden
#nullable disable
            // Header and toolbar. Both links carry the add-new class, so either one triggers the
            // same root-form request in the script.
            WriteLiteral("\r\n<!-- PAGE-HEADER -->\r\n<div class=\"page-header\">\r\n    <h1 class=\"page-title\">Sections</h1>\r\n    <div>\r\n        <ol class=\"breadcrumb\">\r\n            <li class=\"breadcrumb-item\"><a href=\"/Administrator/Page/\">Page</a></li>\r\n            <li class=\"breadcrumb-item active\" aria-current=\"page\">Sections</li>\r\n        </ol>\r\n    </div>\r\n</div>\r\n<!-- PAGE-HEADER END -->\r\n\r\n <div class=\"row\">\r\n    <div class=\"col-xl-12\">\r\n        <div class=\"card card-aside color-card-radius p-0\">\r\n            <div class=\"card-header bg-info-gradient text-white\"></div>\r\n            <div class=\"card-body p-4\">\r\n                <div class=\"row\">\r\n                    <div class=\"col-xl-7 col-lg-6 col-md-5 col-sm-5\">\r\n                        <div class=\"input-group d-flex w-100 float-start my-1\">\r\n                            <a href=\"javascript:void(0)\" class=\"btn input-group-text bg-transparent text-muted add-new\">\r\n                                Add New Section\r\n                            </a>\r\n                        </div>\r\n                    </div>\r\n                    <div class=\"col-xl-5 col-lg-6 col-md-7 col-sm-7\">\r\n                        <div class=\"float-sm-end float-none my-1\">\r\n                            <a href=\"javascript:void(0)\" class=\"btn btn-primary me-2 add-new\">+</a>\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n");
            // Opens the root add form. The lambda is its body, and it runs later only if the tag
            // helpers leave the content untouched.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "646608aa639e74311bdf93bba2039f88bc9742187fe275690af69d435b647eb57660", async() => {
                // The card starts hidden. The add-new handler fills #add-card-body with fetched
                // fields and then shows it.
                WriteLiteral("\r\n    <div class=\"card\" id=\"add-form-element\" style=\"display:none;\">\r\n        <div class=\"card-header bg-info-gradient text-white\"><h3 class=\"card-title\">");
#nullable restore
#line 52 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                                                                Write("Add Section");

#line default
#line hidden
#nullable disable
                // The two hidden inputs post SectionId 0 and SectionFatherId 0. A save from this
                // form therefore sends a new entry whose father id is the same 0 that marks roots
                // above.
                WriteLiteral("</h3></div>\r\n        <div class=\"card-body\" id=\"add-card-body\">\r\n            \r\n        </div>\r\n        <input name=\"SectionId\" value=\"0\"");
                // With a value count of zero, this pair writes an empty attribute, so the input
                // renders with hidden="" and stays invisible.
                BeginWriteAttribute("hidden", " hidden=\"", 2393, "\"", 2402, 0);
                EndWriteAttribute();
                WriteLiteral(" />\r\n        <input name=\"SectionFatherId\" value=\"0\"");
                BeginWriteAttribute("hidden", " hidden=\"", 2455, "\"", 2464, 0);
                EndWriteAttribute();
                // Loader and result placeholders targeted by the save handler, plus the Save and
                // Cancel links whose classes the script binds.
                WriteLiteral(" />\r\n        <div class=\"form-group\" id=\"form-loading-addsave\" style=\"display: none;\"><img src=\"/Administrator/assets/images/loader.svg\" alt=\"Loading\" /></div>\r\n        <div class=\"form-group\" id=\"form-result-addsave\"></div>\r\n        <div class=\"card-footer text-end\">\r\n            <a href=\"javascript:void(0)\" class=\"btn btn-success my-1 form-btn-save\">Save</a> \r\n            <a href=\"javascript:void(0)\" class=\"btn btn-danger my-1 form-btn-close\">Cancel</a>\r\n        </div>\r\n    </div>\r\n");
            }
            );
            // Both helpers are attached to this form before its static id and name are added.
            // RunAsync then lets each attached helper process the element.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no helper replaced the content, running the body lambda here fills the output
            // with the form's inner markup. Skipping this step would emit an empty form.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished element (start tag, content and end tag) into the page.
            Write(__tagHelperExecutionContext.Output);
            // End pops this element's scope. It must run before the next Begin so the shared
            // context field does not hold a stale element.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<div class=\"row row-cards\">\r\n");
#nullable restore
#line 71 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
     // One card is written per root section, in ModelList order.
     foreach (DrabeniaClassLibrary.Models.Drabenia.Section section0 in fatherSections)
    {
		// Children of this root are found by scanning every section for a matching father id. Each
		// section shown at the first four levels triggers one full pass over allSections. If a
		// root had SectionId 0, this filter would list every root as its child.
		List<DrabeniaClassLibrary.Models.Drabenia.Section> subSections1 = (from m in allSections where m.SectionFatherId == section0.SectionId select m).ToList();

#line default
#line hidden
#nullable disable
            // Root card markup. The primary-coloured header marks the first level.
            WriteLiteral("        <div class=\"col-xl-12 col-lg-12\">\r\n            <div class=\"row\">\r\n                <div class=\"col-xl-12\">\r\n                    <div class=\"card card-aside color-card-radius p-0\">\r\n                        <div class=\"card-header bg-primary text-white\"></div>\r\n                        <div class=\"card-body p-4\">\r\n                            <div class=\"row\">\r\n                                <div class=\"col-xl-7 col-lg-6 col-md-5 col-sm-5\">\r\n                                    <div class=\"input-group d-flex w-100 float-start my-1\">\r\n                                        <span class=\"btn input-group-text bg-transparent text-muted\">\r\n                                            ");
#nullable restore
#line 91 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                       // Shows "Title (Name)", which Write HTML-encodes. For title
                                       // News and name news, the label reads News (news). A null
                                       // title leaves " (news)", because string.Format formats
                                       // null as an empty string.
                                       Write(string.Format("{0} ({1})", section0.SectionTitle, section0.SectionName));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
                                        </span>
                                    </div>
                                </div>
                                <div class=""col-xl-5 col-lg-6 col-md-7 col-sm-7"">
                                    <div class=""float-sm-end float-none my-1"">
                                        <a href=""javascript:void(0)"" class=""btn btn-primary me-2 add-subsection"" data-id=""");
            // The root's id goes into data-id. The add-subsection handler reads it to build the
            // suffixed ids of this card's add form.
            Write(section0.SectionId);
            WriteLiteral(@""">Add Sub Section</a>
                                    </div>
                                </div>
                            </div>
                        </div>
                    </div>
                </div> 
                <div class=""col-xl-12"">
                    ");
            // This add form is emitted inside every top-level card, with its ids and father id set
            // from the current section0.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "646608aa639e74311bdf93bba2039f88bc9742187fe275690af69d435b647eb512648", async() => {
                // The card id gets this section's id appended. With SectionId 7 it becomes
                // add-form-element7, the element the add-subsection handler shows for data-id 7.
                WriteLiteral("\r\n                        <div class=\"card\" id=\"add-form-element");
                Write(section0.SectionId);
                WriteLiteral("\" style=\"display:none;\">\r\n                            <div class=\"card-header bg-info-gradient text-white\"><h3 class=\"card-title\">");
#nullable restore
#line 107 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                                                                    Write("Add Section");

#line default
#line hidden
#nullable disable
                // Fetched fields land in add-card-body plus the id, for example add-card-body7.
                WriteLiteral("</h3></div>\r\n                            <div class=\"card-body\" id=\"add-card-body");
                Write(section0.SectionId);
                WriteLiteral("\">\r\n            \r\n                            </div>\r\n                            <input name=\"SectionId\" value=\"0\"");
                BeginWriteAttribute("hidden", " hidden=\"", 5098, "\"", 5107, 0);
                EndWriteAttribute();
                WriteLiteral(" />\r\n                            <input name=\"SectionFatherId\"");
                // A value count of 1 means one value follows. WriteAttributeValue with isLiteral
                // false encodes the section id, so for SectionId 7 the input posts
                // SectionFatherId=7 and a save here sends the new entry under this root.
                BeginWriteAttribute("value", " value=\"", 5170, "\"", 5197, 1);
#nullable restore
#line 111 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
WriteAttributeValue("", 5178, section0.SectionId, 5178, 19, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                BeginWriteAttribute("hidden", " hidden=\"", 5198, "\"", 5207, 0);
                EndWriteAttribute();
                WriteLiteral(" />\r\n                            <div class=\"form-group\" id=\"form-loading-addsave0\" style=\"display: none;\"><img src=\"/Administrator/assets/images/loader.svg\" alt=\"Loading\" /></div>\r\n                            <div class=\"form-group\" id=\"form-result-addsave0\"></div>\r\n                            <div class=\"card-footer text-end\">\r\n                                <a href=\"javascript:void(0)\" class=\"btn btn-success my-1 form-btn-save\">Save</a> \r\n                                <a href=\"javascript:void(0)\" class=\"btn btn-danger my-1 form-btn-close\">Cancel</a>\r\n                            </div>\r\n                        </div>\r\n                    ");
            }
            );
            // Same attach, run and close steps as the root form, repeated for each root. A fresh
            // helper pair is created each time, and the shared static id and name are added.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Closes the wrapper around this card's add form. The second-level cards follow as
            // siblings inside the same row.
            WriteLiteral("\r\n                </div>\r\n");
#nullable restore
#line 121 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                     // Second level: children of section0, indented with ps-5 and marked by a
                     // secondary header.
                     foreach (DrabeniaClassLibrary.Models.Drabenia.Section section1 in subSections1)
                    {
						// Looked up here so the third level can be written right after this card.
						List<DrabeniaClassLibrary.Models.Drabenia.Section> subSections2 = (from m in allSections where m.SectionFatherId == section1.SectionId select m).ToList();

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <div class=\"col-xl-12 ps-5\">\r\n                        <div class=\"card card-aside color-card-radius p-0\">\r\n                            <div class=\"card-header bg-secondary text-white\"></div>\r\n                            <div class=\"card-body p-4\">\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-xl-7 col-lg-6 col-md-5 col-sm-5\">\r\n                                        <div class=\"input-group d-flex w-100 float-start my-1\">\r\n                                            <span class=\"btn input-group-text bg-transparent text-muted\">\r\n                                                ");
#nullable restore
#line 144 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                           // Same encoded "Title (Name)" label as the root cards.
                                           Write(string.Format("{0} ({1})", section1.SectionTitle, section1.SectionName));

#line default
#line hidden
#nullable disable
            // Ends this card before its children are written. Descendants therefore appear as
            // separate, further-indented cards rather than inside this one.
            WriteLiteral(@"
                                            </span>
                                        </div>
                                    </div>
                                    <div class=""col-xl-5 col-lg-6 col-md-7 col-sm-7"">
                                        <div class=""float-sm-end float-none my-1"">
                                            <a href=""cart.html"" class=""btn btn-primary me-2"">Add Sub Section</a>
                                        </div>
                                    </div>
                                </div>
                            </div>
                        </div>
                    </div>
");
#nullable restore
#line 161 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                     // Third level, indented with ps-7 under a success header. With sections 1, 2
                     // and 3 whose father ids are 0, 1 and 2, section 3 renders here.
                     foreach (DrabeniaClassLibrary.Models.Drabenia.Section section2 in subSections2)
                    {
						// Fourth-level children, scanned from the full list like every level
						// above.
						List<DrabeniaClassLibrary.Models.Drabenia.Section> subSections3 = (from m in allSections where m.SectionFatherId == section2.SectionId select m).ToList();

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <div class=\"col-xl-12 ps-7\">\r\n                            <div class=\"card card-aside color-card-radius p-0\">\r\n                                <div class=\"card-header bg-success text-white\"></div>\r\n                                <div class=\"card-body p-4\">\r\n                                    <div class=\"row\">\r\n                                        <div class=\"col-xl-7 col-lg-6 col-md-5 col-sm-5\">\r\n                                            <div class=\"input-group d-flex w-100 float-start my-1\">\r\n                                                <span class=\"btn input-group-text bg-transparent text-muted\">\r\n                                                    ");
#nullable restore
#line 185 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                               Write(string.Format("{0} ({1})", section2.SectionTitle, section2.SectionName));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
                                                </span>
                                            </div>
                                        </div>
                                        <div class=""col-xl-5 col-lg-6 col-md-7 col-sm-7"">
                                            <div class=""float-sm-end float-none my-1"">
                                                <a href=""cart.html"" class=""btn btn-primary me-2"">Add Sub Section</a>
                                            </div>
                                        </div>
                                    </div>
                                </div>
                            </div>
                        </div>
");
#nullable restore
#line 202 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                         // Fourth level, indented with ps-7 plus an inner ps-5 under a warning
                         // header.
                         foreach (DrabeniaClassLibrary.Models.Drabenia.Section section3 in subSections3)
                        {
							// Computes the fifth-level children. Nothing below them is looked up,
							// so sections deeper than five levels do not appear on the page.
							List<DrabeniaClassLibrary.Models.Drabenia.Section> subSections4 = (from m in allSections where m.SectionFatherId == section3.SectionId select m).ToList();

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                            <div class=""col-xl-12 ps-7"">
                                <div class=""ps-5"">
                                    <div class=""card card-aside color-card-radius p-0"">
                                        <div class=""card-header bg-warning text-white""></div>
                                        <div class=""card-body p-4"">
                                            <div class=""row"">
                                                <div class=""col-xl-7 col-lg-6 col-md-5 col-sm-5"">
                                                    <div class=""input-group d-flex w-100 float-start my-1"">
                                                        <span class=""btn input-group-text bg-transparent text-muted"">
                                                            ");
#nullable restore
#line 226 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                                       Write(string.Format("{0} ({1})", section3.SectionTitle, section3.SectionName));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
                                                        </span>
                                                    </div>
                                                </div>
                                                <div class=""col-xl-5 col-lg-6 col-md-7 col-sm-7"">
                                                    <div class=""float-sm-end float-none my-1"">
                                                        <a href=""cart.html"" class=""btn btn-primary me-2"">Add Sub Section</a>
                                                    </div>
                                                </div>
                                            </div>
                                        </div>
                                    </div>
                                </div>
                            </div>
");
#nullable restore
#line 243 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                             // Fifth and deepest level, indented with ps-9 under a danger header.
                             // These cards have no Add Sub Section link.
                             foreach (DrabeniaClassLibrary.Models.Drabenia.Section section4 in subSections4)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                                <div class=""col-xl-12 ps-9"">
                                    <div class=""card card-aside color-card-radius p-0"">
                                        <div class=""card-header bg-danger text-white""></div>
                                        <div class=""card-body p-4"">
                                            <div class=""row"">
                                                <div class=""col-12"">
                                                    <div class=""input-group d-flex w-100 float-start my-1"">
                                                        <span class=""btn input-group-text bg-transparent text-muted"">
                                                            ");
#nullable restore
#line 255 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                                                       // Same encoded label format as the upper levels.
                                                       Write(string.Format("{0} ({1})", section4.SectionTitle, section4.SectionName));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                                                        </span>\r\n                                                    </div>\r\n                                                </div>\r\n                                            </div>\r\n                                        </div>\r\n                                    </div>\r\n                                </div>\r\n");
#nullable restore
#line 263 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                            }

#line default
#line hidden
#nullable disable
#nullable restore
#line 263 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                             
                        }

#line default
#line hidden
#nullable disable
#nullable restore
#line 265 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                         
                    }

#line default
#line hidden
#nullable disable
#nullable restore
#line 267 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                     
                }

#line default
#line hidden
#nullable disable
            // Closes the root's inner row and outer column after all its descendants, so each root
            // and its subtree form one full-width block.
            WriteLiteral("            </div>\r\n        </div>\r\n");
#nullable restore
#line 271 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
    }

#line default
#line hidden
#nullable disable
            // Closes the row-cards container that holds every root block.
            WriteLiteral("</div>\r\n\r\n");
            // Registers the script as the JS section for the layout to render. The framework
            // throws if a defined section is never rendered.
            DefineSection("JS", async() => {
                // Clicking either add-new link posts a JSON body to GetForm. The body holds
                // fullName, an instance with SectionId 0, and the four excluded field names. The
                // returned HTML replaces the root form's body before the card slides into view.
                WriteLiteral("\r\n    <script>\r\n        $(\".add-new\").click(function(){\r\n            var formModel = {\r\n                fullName: \"");
#nullable restore
#line 280 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                      Write(FullName);

#line default
#line hidden
#nullable disable
                // The save handler climbs exactly three parents from the Save link: card-footer,
                // then the card div, then the form. Adding or removing a wrapper between the link
                // and the form makes the lookup empty, and the post then carries no fields. The
                // page's own hidden inputs supply SectionId and SectionFatherId, and both are
                // named in excludes along with IsLeaf and DefaultPage. beforeSend clicks every
                // Cancel link first, which hides and empties every add form, so only the form
                // being loaded holds fetched fields. On success the page reloads, which rebuilds
                // the tree with the new entry and discards the result markup just written.
                WriteLiteral("\",\r\n                instance: {SectionId: 0},\r\n                excludes: [\"SectionId\", \"IsLeaf\", \"SectionFatherId\", \"DefaultPage\"]\r\n            };\r\n            $.ajax({\r\n                type: \"POST\",\r\n                data: JSON.stringify(formModel),\r\n                url: \"/Administrator/Home/GetForm\",\r\n                contentType: \"application/json\",\r\n                cache: false,\r\n                beforeSend: function () {\r\n                    $(\".form-btn-close\").click();\r\n                },\r\n                success: function (data) {\r\n                    $(\"#add-card-body\").html(data);\r\n                    $(\"#add-form-element\").show(\"slow\");\r\n                }\r\n            });\r\n        });\r\n        $(\".add-subsection\").click(function(){\r\n            var sectionId = $(this).attr(\"data-id\");\r\n            var formModel = {\r\n                fullName: \"");
#nullable restore
#line 296 "D:\Drabenia\ProjectSourceCode\Areas\Administrator\Views\Shared\ViewRes\Sections.cshtml"
                      // The sub-section request sends the same fullName, instance and exclusions,
                      // so both kinds of button ask for the same Section form.
                      Write(FullName);

#line default
#line hidden
#nullable disable
                // The sub-section handler reads data-id from the clicked link and appends it to
                // the target ids, so data-id 7 fills #add-card-body7 and shows #add-form-element7.
                // During a save, every .btn-success on the page is greyed, relabelled and
                // disabled. They are re-enabled with the label Submit just before the reload.
                WriteLiteral("\",\r\n                instance: {SectionId: 0},\r\n                excludes: [\"SectionId\", \"IsLeaf\", \"SectionFatherId\", \"DefaultPage\"]\r\n            };\r\n            $.ajax({\r\n                type: \"POST\",\r\n                data: JSON.stringify(formModel),\r\n                url: \"/Administrator/Home/GetForm\",\r\n                contentType: \"application/json\",\r\n                cache: false,\r\n                beforeSend: function () {\r\n                    $(\".form-btn-close\").click();\r\n                },\r\n                success: function (data) {\r\n                    $(\"#add-card-body\" + sectionId).html(data);\r\n                    $(\"#add-form-element\" + sectionId).show(\"slow\");\r\n                }\r\n            });\r\n        });\r\n        $(\".form-btn-close\").click(function() {\r\n            $(\"#add-form-element\").hide(\"slow\");\r\n            $(\"#add-card-body\").html(\"\");\r\n            $(\"[id^=add-form-element]\").hide(\"slow\");\r\n            $(\"[id^=add-card-body]\").html(\"\");\r\n        });\r\n        $(\".form-btn-save\").click(function() {\r\n            var form =" +
                    " $(this).parent().parent().parent(\"form\");\r\n            var DATA = $(form).serialize();\r\n            //alert(DATA);\r\n            \r\n            $.ajax({\r\n                type: \"POST\",\r\n                url: \"/Administrator/Page/SectionSave\",\r\n                dataType: \"html\",\r\n                data: DATA,\r\n                cache: false,\r\n                beforeSend: function () {\r\n                    $(\"#form-loading-addsave\").show();\r\n                    $(\"#form-result-addsave\").hide();\r\n                    $(\".btn-success\").css(\"background-color\", \"gray\");\r\n                    $(\".btn-success\").html(\"<i class='fa fa-spinner fa-spin' style='color:white;left: 317px;'></i> Loading\");\r\n                    $(\".btn-success\").attr(\"disabled\", true);\r\n                },\r\n                success: function (data) {\r\n                    var Result = $(\"<div />\").append(data).find(\"#Result\").html();\r\n                    $(\"#form-result-addsave\").html(data);\r\n                    $(\"#form-loading-addsave\").hide();\r\n        " +
                    "            $(\"#form-result-addsave\").show();\r\n                    $(\".btn-success\").html(\"Submit\");\r\n                    $(\".btn-success\").attr(\"disabled\", false);\r\n                    $(\".btn-success\").css(\"background-color\", \"#0c5d1f\");\r\n                    location.reload();\r\n                }\r\n            });\r\n            /**/\r\n        });\r\n    </script>\r\n");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// These five injected helpers are filled by the page activator before ExecuteAsync runs,
        /// and their private setters keep them read-only to the page. The Html helper is typed to
        /// AdminViewModel.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Drabenia.Areas.Administrator.Models.AdminViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
