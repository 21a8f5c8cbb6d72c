/*
 * Renders the administration page that lists sections as an indented tree of cards, with hidden
 * add, edit and logo panels for each section and a script that opens those panels and sends them
 * to the server. ExecuteAsync casts the model list to sections, takes those with father id 0 as
 * roots, and walks children through four nested loops, so it draws five levels in all. One archive
 * model, one add form model and one edit form model are changed in place before each card or form
 * is written, so the values used are the ones set just before that write. WriteFormTagAsync wraps
 * each form body in a form tag whose id and name come from the section id. The script finds cards,
 * forms and logo divs by those same id strings, and it reads data-id attributes set from DataId.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "/home/runner/Drabenia/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia;

#line default
#line hidden
#nullable disable
#nullable restore
#line 1 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using Drabenia.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using Drabenia.Messages;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using DrabeniaGlobalization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using Drabenia.Areas.Administrator.HtmlModels;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using DrabeniaClassLibrary.Models.Drabenia;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
using Drabenia.Areas.Administrator.Models;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Razor page typed to AdminViewModel; Model supplies the section list, the domain name passed
    /// to FormCard and the user profile language.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Administrator/Views/Manage/Sections.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Administrator_Views_Manage_Sections : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Drabenia.Areas.Administrator.Models.AdminViewModel>
    {
        /// <summary>
        /// Context of the form tag being written; Begin replaces it and End puts back the enclosing
        /// one, so it is only valid between those two calls.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner per page instance, reused for every form on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Built lazily because the scope manager needs this instance's StartTagHelperWritingScope
        /// and EndTagHelperWritingScope methods, which capture the tag bodies.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The first form written creates the manager, and later forms reuse it.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Each WriteFormTagAsync call creates a new helper and overwrites this field and the one
        /// below, so they refer to the most recent form only.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page in document order: the header, the top add card and form, the
        /// section tree, and then the JS section. Nested loops change the shared models before each
        /// write, so steps must not be moved out of order.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
        #nullable restore
#line (1, 5) - (3, 5) 15 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"

	var language = Model.UserProfile.Language;
	// The translation file path depends on both the site domain name and the profile language, so
	// users with different languages load different files.
	var translationFilePath = HostContext.GetTranslationFilePath(Model.DomainName, language);
	// Loads the translation document and builds a dictionary for the system message list.
	var translationDict = Translation.GetDocument(translationFilePath).GetTranslationDictionary(SystemMessages.GetMessageList());


#line default
#line hidden
#nullable disable
#nullable restore
#line (5, 5) - (7, 5) 23 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"

	// Cast throws InvalidCastException if any model item is not a Section. ToList runs the query
	// once, and every child lookup below scans this same list.
	var allSections = Model.ModelList.Cast<Section>().ToList();
	// Only sections with father id 0 are roots. A section whose father id matches no section in
	// the list is never reached and is not drawn.
	var fatherSections = allSections.Where(s => s.SectionFatherId == 0).ToList();
	// Both forms share this list, so a change to one button shows on the add and the edit forms.
	var buttons = new List<ButtonModel> 
	{ 
		new ButtonModel {Title="Cancel", CssClass="btn-danger me-1 btn-form-close" }, 
		new ButtonModel { Title="Save", CssClass="btn-success me-1 btn-form-save" }
	};

	// Top-level add form. The section loops later change this same object for each section, so the
	// top-level add form must be written before the loops start.
	var addFormModel = new FormModel
	{
		CardJSId = "add-form-element",
		Title = "Add Section",
		HeaderCssClass = "bg-info-gradient text-white",
		Instance = new Section(),
		HiddenFields = { "SectionId", "SectionFatherId" },
		Excludes = { "IsLeaf", "Logo" },
		Buttons = buttons
	};

	// Only written inside the loops, where HeaderCssClass, DataId and Instance are set again for
	// each section before use.
	var editFormModel = new FormModel
	{
		CardJSId = "edit-form-element",
		Title = "Edit Section",
		HeaderCssClass = "bg-primary text-white",
		Instance = new Section(),
		HiddenFields = { "SectionId", "SectionFatherId" },
		Excludes = { "IsLeaf", "Logo" },
		Buttons = buttons
	};

	// Top card of the page. TitleCssClass btn-add-new ties its title to the script handler that
	// shows the top add card.
	var archiveModel = new ArchiveModel
	{
		HeaderCssClass = "bg-info-gradient text-white",
		Title = "Add New Section",
		TitleCssClass = "btn-add-new"
	};
	// Buttons is added to, not assigned, so ArchiveModel must create the list itself. This plus
	// button also has btn-add-new, so it opens the same card.
	archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-plus-square'></i>", CssClass = "btn-primary me-2 btn-add-new" });

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n<div class=\"page-header\">\r\n    <h1 class=\"page-title\">");
#nullable restore
#line 50 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                      // Write HTML-encodes its argument, while WriteLiteral sends text as it is.
                      Write("Sections");

#line default
#line hidden
#nullable disable
            WriteLiteral("</h1>\r\n    <div>\r\n        <ol class=\"breadcrumb\">\r\n            <li class=\"breadcrumb-item\"><a href=\"javascript:void(0)\">");
#nullable restore
#line 53 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                                                                Write("Manage");

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n            <li class=\"breadcrumb-item active\" aria-current=\"page\">");
#nullable restore
#line 54 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                                                                Write("Sections");

#line default
#line hidden
#nullable disable
            WriteLiteral("</li>\r\n        </ol>\r\n    </div>\r\n</div>\r\n\r\n\r\n <div class=\"row\">\r\n    <div class=\"col-xl-12\">\r\n        ");
#nullable restore
#line 62 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
    // Html.Raw writes ArchiveCard's markup without encoding, so anything in the title reaches the
    // page as HTML.
    Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n</div>\r\n\r\n\r\n");
            // The form id and name are both "add-section-form". The save handler serializes this
            // form when the clicked button has no per-section form to use.
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c603536986920498682", "add-section-form", async () => {
                WriteLiteral("\r\n    ");
#nullable restore
#line 68 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
    // FormCard builds the inputs from the model's Instance, hidden fields and excludes for the
    // given domain.
    Write(Html.Raw(FormCard.GetForm(addFormModel, Model.DomainName)));

#line default
#line hidden
#nullable disable
                WriteLiteral("\r\n");
            });
            // The delete, edit, logo and sub-add handlers are delegated from #wrapper-sections, so
            // they reach every card inside it, however deep.
            WriteLiteral("\r\n\r\n\r\n<div class=\"row row-cards\" id=\"wrapper-sections\">\r\n    <div class=\"col-xl-12 col-lg-12\">\r\n");
#nullable restore
#line 73 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
         // Level 0. Each root card is followed by its add form, edit form and logo div, and then
         // by its level 1 children.
         foreach (var section0 in fatherSections)
        {
            // Each lookup scans the whole list, so work grows with the square of the count. For
            // example, 200 sections give about 200 × 200 = 40,000 comparisons across all levels.
            var subSections1 = allSections.Where(s => s.SectionFatherId == section0.SectionId).ToList();
            // Title shows the title and the name. For example, title "News" and name "news" give
            // "News (news)".
            archiveModel.Title = string.Format("{0} ({1})", section0.SectionTitle, section0.SectionName);
            // From here on the card title opens this section's add form instead of the top one.
            // The script reads the id from data-id, which is presumably filled from DataId.
            archiveModel.TitleCssClass = "btn-add-new-subsection";
            archiveModel.HeaderCssClass = "bg-primary text-white";
            archiveModel.DataId = section0.SectionId.ToString();
            // Cleared and refilled for each root. The level 1 to 3 loops never touch Buttons, so
            // their cards show these four buttons with their own DataId.
            archiveModel.Buttons.Clear();
            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-trash-o'></i>", CssClass = "btn-danger btn-delete-section" });
            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-plus-square'></i>", CssClass = "btn-primary me-2 btn-add-new-subsection" });
            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-edit'></i>", CssClass = "btn-primary me-2 btn-edit-section" });
            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-file-image-o'></i>", CssClass = "btn-primary me-2 btn-logo" });


            // Header colour marks the depth: primary for level 0, then secondary, success, warning
            // and danger for levels 1 to 4.
            addFormModel.HeaderCssClass = "bg-primary text-white";
            addFormModel.DataId = section0.SectionId.ToString();
            // SectionId 0 with this section as father makes a save from this form add a child
            // under it.
            addFormModel.Instance = new Section { SectionId = 0, SectionFatherId = section0.SectionId };
            editFormModel.HeaderCssClass = "bg-primary text-white";
            editFormModel.DataId = section0.SectionId.ToString();
            // The edit form gets only the id of the section to change, taken from this section.
            editFormModel.Instance = new Section { SectionId = section0.SectionId };
#line default
#line hidden
#nullable disable
            WriteLiteral("        <div class=\"row\">\r\n            <div class=\"col-xl-12\">\r\n                ");
#nullable restore
#line 103 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
      Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n            </div>\r\n            <div class=\"col-xl-12\">\r\n                ");
            // Ids are suffixed with the section id, so section 12 gets "add-section-form12". The
            // save handler builds this same string from data-id to choose what to serialize.
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204912645", "add-section-form" + section0.SectionId, async () => {
                WriteLiteral("\r\n                    ");
                Write(Html.Raw(FormCard.GetForm(addFormModel, Model.DomainName)));
                WriteLiteral("\r\n                ");
            });
            WriteLiteral("\r\n                ");
            // The edit form for section 12 is "edit-section-form12", the fallback the save handler
            // uses when the add card for 12 is hidden.
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204915358", "edit-section-form" + section0.SectionId, async () => {
                WriteLiteral("\r\n                    ");
                Write(Html.Raw(FormCard.GetForm(editFormModel, Model.DomainName)));
                WriteLiteral("\r\n                ");
            });
            WriteLiteral("\r\n                <div");
            // The div id is the prefix followed by the section id, such as
            // "formcard-section-logo-12". The logo handler fills and toggles this div.
            BeginWriteAttribute("id", " id=\"", 5091, "\"", 5139, 2);
            WriteAttributeValue("", 5096, "formcard-section-logo-", 5096, 22, true);
#nullable restore
#line 112 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
WriteAttributeValue("", 5118, section0.SectionId, 5118, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The div starts hidden; GetLogo fills it and shows it only when the server answers
            // Success.
            WriteLiteral(" style=\"display:none;\"></div>\r\n            </div>\r\n            \r\n");
#nullable restore
#line 115 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
             // Level 1. archiveModel keeps the four buttons set for the parent root, and Title,
             // HeaderCssClass and DataId are set again for each child.
             foreach (var section1 in subSections1)
            {
                var subSections2 = allSections.Where(s => s.SectionFatherId == section1.SectionId).ToList();
                archiveModel.Title = string.Format("{0} ({1})", section1.SectionTitle, section1.SectionName);
                archiveModel.HeaderCssClass = "bg-secondary text-white";
                archiveModel.DataId = section1.SectionId.ToString();
                addFormModel.HeaderCssClass = "bg-secondary text-white";
                addFormModel.DataId = section1.SectionId.ToString();
                // A save from this add form creates a child of this level 1 section.
                addFormModel.Instance = new Section { SectionId = 0, SectionFatherId = section1.SectionId };
                editFormModel.HeaderCssClass = "bg-secondary text-white";
                editFormModel.DataId = section1.SectionId.ToString();
                editFormModel.Instance = new Section { SectionId = section1.SectionId };
#line default
#line hidden
#nullable disable
            // The ps-5 padding indents level 1 under its root, and deeper levels use ps-7 and
            // ps-9.
            WriteLiteral("                <div class=\"col-xl-12 ps-5\">\r\n                    ");
#nullable restore
#line 126 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
               Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                </div>\r\n                <div class=\"col-xl-12 ps-5\">\r\n                    ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204920180", "add-section-form" + section1.SectionId, async () => {
                WriteLiteral("\r\n                        ");
                Write(Html.Raw(FormCard.GetForm(addFormModel, Model.DomainName)));
                WriteLiteral("\r\n                    ");
            });
            WriteLiteral("\r\n                    ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204922905", "edit-section-form" + section1.SectionId, async () => {
                WriteLiteral("\r\n                        ");
                Write(Html.Raw(FormCard.GetForm(editFormModel, Model.DomainName)));
                WriteLiteral("\r\n                    ");
            });
            WriteLiteral("\r\n                    <div id=\"formcard-section-logo-");
            // The same "formcard-section-logo-" plus id pattern as at level 0, written here with
            // Write, so the id is encoded as text.
            Write(section1.SectionId);
            WriteLiteral("\" style=\"display:none;\"></div>\r\n                </div>\r\n");
#nullable restore
#line 136 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                 // Level 2, found by scanning the full list for children of the current level 1
                 // section.
                 foreach (var section2 in subSections2)
                {
                    var subSections3 = allSections.Where(s => s.SectionFatherId == section2.SectionId).ToList();
                    archiveModel.Title = string.Format("{0} ({1})", section2.SectionTitle, section2.SectionName);
                    archiveModel.HeaderCssClass = "bg-success text-white";
                    archiveModel.DataId = section2.SectionId.ToString();
                    addFormModel.HeaderCssClass = "bg-success text-white";
                    addFormModel.DataId = section2.SectionId.ToString();
                    addFormModel.Instance = new Section { SectionId = 0, SectionFatherId = section2.SectionId };
                    editFormModel.HeaderCssClass = "bg-success text-white";
                    editFormModel.DataId = section2.SectionId.ToString();
                    editFormModel.Instance = new Section { SectionId = section2.SectionId };
#line default
#line hidden
#nullable disable
            // Level 2 and level 3 both use ps-7, and level 3 adds an inner ps-5 div to go deeper.
            WriteLiteral("                    <div class=\"col-xl-12 ps-7\">\r\n                        ");
#nullable restore
#line 148 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                   Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </div>\r\n                    <div class=\"col-xl-12 ps-7\">\r\n                        ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204927307", "add-section-form" + section2.SectionId, async () => {
                WriteLiteral("\r\n                            ");
                Write(Html.Raw(FormCard.GetForm(addFormModel, Model.DomainName)));
                WriteLiteral("\r\n                        ");
            });
            WriteLiteral("\r\n                        ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204930044", "edit-section-form" + section2.SectionId, async () => {
                WriteLiteral("\r\n                            ");
                Write(Html.Raw(FormCard.GetForm(editFormModel, Model.DomainName)));
                WriteLiteral("\r\n                        ");
            });
            WriteLiteral("\r\n                        <div id=\"formcard-section-logo-");
            Write(section2.SectionId);
            WriteLiteral("\" style=\"display:none;\"></div>\r\n                    </div>\r\n");
#nullable restore
#line 158 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                     // Level 3. Its cards still carry the add button, so users can add level 4
                     // sections from here.
                     foreach (var section3 in subSections3)
                    {
                        // These level 4 children are the last ones queried; children of level 4
                        // sections are never looked up or drawn.
                        var subSections4 = allSections.Where(s => s.SectionFatherId == section3.SectionId).ToList();
                        archiveModel.Title = string.Format("{0} ({1})", section3.SectionTitle, section3.SectionName);
                        archiveModel.HeaderCssClass = "bg-warning text-white";
                        archiveModel.DataId = section3.SectionId.ToString();
                        addFormModel.HeaderCssClass = "bg-warning text-white";
                        addFormModel.DataId = section3.SectionId.ToString();
                        addFormModel.Instance = new Section { SectionId = 0, SectionFatherId = section3.SectionId };
                        editFormModel.HeaderCssClass = "bg-warning text-white";
                        editFormModel.DataId = section3.SectionId.ToString();
                        editFormModel.Instance = new Section { SectionId = section3.SectionId };
#line default
#line hidden
#nullable disable
            WriteLiteral("                        <div class=\"col-xl-12 ps-7\">\r\n                            <div class=\"ps-5\">\r\n                                ");
#nullable restore
#line 173 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                           Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"col-xl-12 ps-7\">\r\n                            <div class=\"ps-5\">\r\n                                ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204934665", "add-section-form" + section3.SectionId, async () => {
                WriteLiteral("\r\n                                    ");
                Write(Html.Raw(FormCard.GetForm(addFormModel, Model.DomainName)));
                WriteLiteral("\r\n                                ");
            });
            WriteLiteral("\r\n                                ");
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204937435", "edit-section-form" + section3.SectionId, async () => {
                WriteLiteral("\r\n                                    ");
                Write(Html.Raw(FormCard.GetForm(editFormModel, Model.DomainName)));
                WriteLiteral("\r\n                                ");
            });
            WriteLiteral("\r\n                                <div id=\"formcard-section-logo-");
            Write(section3.SectionId);
            WriteLiteral("\" style=\"display:none;\"></div>\r\n                            </div>\r\n                        </div>\r\n");
#nullable restore
#line 186 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                         // Level 4 has no add form, and addFormModel is not updated here, so its
                         // cards cannot open an add card.
                         foreach (var section4 in subSections4)
                        {
                            // The title and header colour are set before the button swap below, so
                            // the level 4 card uses them together with its own three buttons.
                            archiveModel.Title = string.Format("{0} ({1})", section4.SectionTitle, section4.SectionName);
                            archiveModel.HeaderCssClass = "bg-danger text-white";
                            archiveModel.DataId = section4.SectionId.ToString();
                            // The card takes its own button list, and the shared one is put back
                            // once it is written, so the level 1 to 3 cards after it keep theirs.
                            var sectionButtons = archiveModel.Buttons;
                            archiveModel.Buttons = new List<ButtonModel>();
                            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-trash-o'></i>", CssClass = "btn-danger btn-delete-section" });
                            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-edit'></i>", CssClass = "btn-primary me-2 btn-edit-section" });
                            archiveModel.Buttons.Add(new ButtonModel { Title = "<i class='fa fa-edit'></i>", CssClass = "btn-primary me-2 btn-logo" });

                            // Only the edit form is refreshed, because this level writes no add
                            // form.
                            editFormModel.HeaderCssClass = "bg-danger text-white";
                            editFormModel.DataId = section4.SectionId.ToString();
                            editFormModel.Instance = new Section { SectionId = section4.SectionId };
#line default
#line hidden
#nullable disable
            // ps-9 is the deepest indent, used only for level 4.
            WriteLiteral("                            <div class=\"col-xl-12 ps-9\">\r\n                                ");
#nullable restore
#line 202 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                           // Written while archiveModel.Buttons holds the three-button list made
                           // for this card.
                           Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));
                           archiveModel.Buttons = sectionButtons;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            </div>\r\n                            <div class=\"col-xl-12 ps-9\">\r\n                                ");
            // Edit form "edit-section-form" plus the id, found by the save handler when no add
            // card with that id is visible.
            await WriteFormTagAsync("ce979e9e638416eea09d9b3561422dd5a6903e54dfbad3861c6035369869204942149", "edit-section-form" + section4.SectionId, async () => {
                WriteLiteral("\r\n                                    ");
                Write(Html.Raw(FormCard.GetForm(editFormModel, Model.DomainName)));
                WriteLiteral("\r\n                                ");
            });
            WriteLiteral("\r\n                                <div id=\"formcard-section-logo-");
            Write(section4.SectionId);
            WriteLiteral("\" style=\"display:none;\"></div>\r\n                            </div>\r\n");
#nullable restore
#line 209 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
                        }
                    }
                }
            }

#line default
#line hidden
#nullable disable
            // Closes the row div opened for each root, so every root and all its descendants share
            // one row.
            WriteLiteral("        </div>\r\n");
#nullable restore
#line 213 "/home/runner/Drabenia/Areas/Administrator/Views/Manage/Sections.cshtml"
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </div>\r\n</div>\r\n\r\n\r\n");
            // The layout presumably renders this "JS" section. The literal below is written as it
            // stands: plugin scripts, then the handlers that drive the add, edit, delete, logo and
            // save actions.
            DefineSection("JS", async() => {
                // The top add handler clears the result area and hides every add and edit card
                // found by class. It shows #add-form-element only if it is hidden, so repeat
                // clicks do not stack animations.
                WriteLiteral(@"
    <script src=""/Administrator/assets/plugins/select2/select2.full.min.js""></script>
    <script src=""/Administrator/assets/js/select2.js""></script>

    <!-- INTERNAL File-Uploads Js-->
    <script src=""/Administrator/assets/plugins/fancyuploader/jquery.ui.widget.js""></script>
    <script src=""/Administrator/assets/plugins/fancyuploader/jquery.fileupload.js""></script>
    <script src=""/Administrator/assets/plugins/fancyuploader/jquery.iframe-transport.js""></script>
    <script src=""/Administrator/assets/plugins/fancyuploader/jquery.fancy-fileupload.js""></script>

    <script>
        // Add 
        $("".btn-add-new"").click(function(){
            $("".form-result-addsave"").html("""");
            $("".add-form-element"").hide(""slow"");
            $("".edit-form-element"").hide(""slow"");
            if ($(""#add-form-element"").css(""display"") == ""none"") {
                $(""#add-form-element"").show(""slow"");
            }
        });
        $(""#wrapper-sections"").on(""click"", "".btn-add-new-subsection"", function(){
            var sectionId = $(this).attr(""data-id"");
            $("".form-result-addsave"").html("""");
            $("".add-form-element"").hide(""slow"");
            $("".edit-form-element"").hide(""slow"");
            if ($(""#add-form-element""+sectionId).css(""display"") == ""none"") {
                $(""#add-form-element""+sectionId).show(""slow"");
            }
        });
        // Delete
        $(""#wrapper-sections"").on(""click"", "".btn-delete-section"", function() {
            var sectionId = $(this).attr(""data-id"");
            if (confirm(""Are you sure you want to delete?"")) {
                $.ajax({
                    type: ""GET"",
                    url: ""/Administrator/Manage/SectionDelete?SectionId=""+sectionId,
                    dataType: ""html"",
                    cache: false,
                    beforeSend: function () {
                    
                    },
                    success: function (data) {
                        var Result = $(""<div />"").appe");
                // A delete sends a GET to SectionDelete with the id. The response is parsed for an
                // element with id Result, and the page reloads after 1700 ms only on "Success".
                WriteLiteral(@"nd(data).find(""#Result"").html();
                        if (Result == ""Success"") {
                            setInterval(function () { location.reload(); }, 1700);
                        }
                    }
                });
            }
        });
        // Update 
        $(""#wrapper-sections"").on(""click"", "".btn-edit-section"", function(){
            var sectionId = $(this).attr(""data-id"");
            $("".form-result-addsave"").html("""");
            $("".add-form-element"").hide(""slow"");
            $("".edit-form-element"").hide(""slow"");
            $(""#formcard-section-logo-"" + sectionId).hide(""slow"");
            if ( $(""#edit-form-element""+sectionId).css(""display"") == ""none"" ) { $(""#edit-form-element""+sectionId).show(""slow""); }
            
        });
        $(""#wrapper-sections"").on(""click"", "".btn-logo"", function(){
            var sectionId = $(this).attr(""data-id"");
            $(""#edit-form-element""+sectionId).hide(""slow"");
            if ($(""#formcard-section-logo-"" ");
                // The logo button hides the edit card and toggles the logo div. When the div is
                // hidden it is filled by GetLogo, and otherwise it is hidden.
                WriteLiteral(@"+ sectionId).css(""display"") == ""none"") { 
                GetLogo(sectionId);
            }else{
                $(""#formcard-section-logo-"" + sectionId).hide(""slow"");
            }
        });
        // Add and Update both
        $(""body"").on(""click"", "".btn-form-close"", function() {
            var sectionId = $(this).attr(""data-id"");
            if (sectionId == undefined) { $(""#add-form-element"").hide(""slow""); }
            else { 
                $(""#add-form-element""+sectionId).hide(""slow""); 
                $(""#edit-form-element""+sectionId).hide(""slow"");
            }
        });
        $(""body"").on(""click"", "".btn-form-save"", function(){
            var sectionId = $(this).attr(""data-id"");
            var DATA = $(""#add-section-form"").serialize();
            if (sectionId != """") {
                if ($(""#add-form-element"" + sectionId).css(""display"") != ""none"") {
                    DATA = $(""#add-section-form"" + sectionId).serialize();
                } else {
                   ");
                // When the add card for the id is visible its form is sent, otherwise the edit
                // form is sent. With no data-id, the top "add-section-form" is the default.
                WriteLiteral(@" DATA = $(""#edit-section-form"" + sectionId).serialize();
                }
            }
            
            $.ajax({
                type: ""POST"",
                url: ""/Administrator/Manage/SectionSave"",
                dataType: ""html"",
                data: DATA,
                cache: false,
                beforeSend: function () {
                    //$(""#form-loading-addsave"").show();
                    $("".form-result-addsave"").html("""");
                    $("".btn-success"").css(""background-color"", ""gray"");
                    $("".btn-success"").html(""<i class='fa fa-spinner fa-spin' style='color:white;left: 317px;'></i> Loading"");
                    $("".btn-success"").attr(""disabled"", true);
                },
                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    $("".form-result-addsave"").html(data);
                    //$(""#form-loading-addsave"").hide();
                    //$(");
                // The server response is shown in .form-result-addsave and the buttons are enabled
                // again. The page reloads after 1700 ms only if the Result element says "Success".
                WriteLiteral(@"""#form-result-addsave"").show();
                    $("".btn-success"").html(""Submit"");
                    $("".btn-success"").attr(""disabled"", false);
                    $("".btn-success"").css(""background-color"", ""#0c5d1f"");
                    if (Result == ""Success"") {
                        setInterval(function () { location.reload(); }, 1700);
                    }
                }
            });
        });
        function GetLogo(sectionId) {
            $.ajax({
                type: ""GET"",
                url: ""/Administrator/Manage/SectionLogo?SectionId=""+sectionId,
                dataType: ""html"",
                cache: false,
                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    if (Result == ""Success"") {
                        $(""#formcard-section-logo-"" + sectionId).html(data);
                        $(""#formcard-section-logo-"" + sectionId).show(""slow"");
                    }
   ");
                WriteLiteral("             }\r\n            });\r\n        }\r\n    </script>\r\n");
            }
            );
        }
        /// <summary>
        /// Writes one form tag around the markup produced by content. Begin opens a writing scope,
        /// the Form and RenderAtEndOfForm helpers are added, and id and name are both set to
        /// formName. The helpers run, the output is written, and End closes the scope. Calls nest
        /// safely because End restores the outer context.
        /// </summary>
        private async global::System.Threading.Tasks.Task WriteFormTagAsync(string uniqueId, string formName, global::System.Func<global::System.Threading.Tasks.Task> content)
        {
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, uniqueId, content);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // formName is wrapped as HtmlString, so it is written without encoding; it holds a
            // fixed prefix and a section id.
            __tagHelperExecutionContext.AddHtmlAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString(formName), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute("name", new global::Microsoft.AspNetCore.Html.HtmlString(formName), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // The body callback runs here only if no helper already set the content, so the body
            // is written once.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End must follow Write, or later forms would write into this form's scope.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }
        #pragma warning restore 1998
        /// <summary>
        /// The view engine sets these injected properties before ExecuteAsync. Html is the one used
        /// here, for Html.Raw.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Drabenia.Areas.Administrator.Models.AdminViewModel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
