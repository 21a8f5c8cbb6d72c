/*
 * Renders the administrator page for authorization groups, where groups can be added, renamed,
 * deleted and given permissions through AJAX calls to /Administrator/Authorization URLs.
 * ExecuteAsync loads a translation dictionary for the model's domain and user language. It then
 * writes a header card, a hidden blank form numbered 0, a search box, and, for each group in
 * Model.ModelList, a card with a hidden edit form and an empty permission panel. One ArchiveModel
 * instance is changed between renders, so each card shows its state at that moment. The script
 * finds every element by suffixing the group id to fixed id prefixes and reading data-id
 * attributes.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Drabenia;
    using Drabenia.Areas.Administrator.Models;
    using Drabenia.Areas.Administrator;
    using Drabenia.Areas.Administrator.HtmlModels;
    /// <summary>
    /// Page typed on AdminViewModel. It reads Model.DomainName and Model.UserProfile.Language for
    /// translations, and Model.ModelList for the group cards.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Administrator/Views/Authorization/Groups.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Administrator_Views_Authorization_Groups : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Drabenia.Areas.Administrator.Models.AdminViewModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the markup in document order. The bodies passed to DefineSection are stored as
        /// the CSS and JS sections rather than written here, and the layout places them wherever it
        /// renders those sections.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
 
    // Built once per render and reused by every Translate call below. Model and Model.UserProfile
    // must be non-null, or this line throws before any markup is written.
    Dictionary<string, string> translations = DrabeniaGlobalization.Translation.GetDocument(Drabenia.Models.HostContext.GetTranslationFilePath(Model.DomainName, Model.UserProfile.Language)).GetTranslationDictionary(Drabenia.Messages.SystemMessages.GetMessageList());
    // Starts as the "Add New Group" header card with one button. The group loop later reuses and
    // overwrites this same instance, so the header must be rendered before the loop changes it.
    ArchiveModel archiveModel = new ArchiveModel()
    {
        HeaderCssClass = "bg-info-gradient text-white",
        Title = DrabeniaGlobalization.Translation.Translate(translations, "Add New Group"),
        TitleCssClass = "add-new",
        Buttons = new List<ButtonModel>()
        {
            new ButtonModel ()
            {
                // The title is an icon tag, not text. Its btn-add-new class on the button is what
                // the script's click handler uses to toggle the blank form.
                Title = "<i class='fa fa-plus-square'></i>",
                CssClass = "btn-primary me-2 btn-add-new",
            }
        }
    };

#nullable disable
#nullable restore
  
    // Registers a CSS section that holds only line breaks.
    DefineSection("CSS", async() => {
        WriteLiteral("\r\n\r\n");
    });

#nullable disable
            WriteLiteral("<div class=\"page-header\">\r\n    <h1 class=\"page-title\">");
#nullable restore
                      // Write HTML-encodes the translated string before adding it to the output.
                      Write(DrabeniaGlobalization.Translation.Translate(translations, "Groups"));

#nullable disable
            WriteLiteral("</h1>\r\n    <div>\r\n        <ol class=\"breadcrumb\">\r\n            <li class=\"breadcrumb-item\"><a href=\"javascript:void(0)\">");
#nullable restore
                                                                Write(DrabeniaGlobalization.Translation.Translate(translations, "Manage"));

#nullable disable
            WriteLiteral("</a></li>\r\n            <li class=\"breadcrumb-item\"><a href=\"/Administrator/Manage/Pages\">");
#nullable restore
                                                                         Write(DrabeniaGlobalization.Translation.Translate(translations, "Groups"));

#nullable disable
            WriteLiteral("</a></li>\r\n        </ol>\r\n    </div>\r\n</div>\r\n\r\n<div class=\"row\">\r\n    <div class=\"col-xl-12\">\r\n        ");
#nullable restore
   // Html.Raw writes the string returned by ArchiveCardElement without encoding, so its card
   // markup and the icon HTML in button titles reach the page as elements. At this point the model
   // still holds the header settings.
   Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#nullable disable
            // The blank "add" card stays hidden until btn-add-new is clicked. Its id suffix 0
            // matches the data-id 0 on its buttons and the fixed group-form-0 id of the form
            // inside it.
            WriteLiteral(@"
    </div>
</div>
<!-- -->
<div id=""group-formcard-0"" class=""row row-cards"" style=""display:none;"">
    <div class=""col-xl-12 col-lg-12"">
        <div class=""row"">
            <div class=""col-xl-12"">
                <div class=""card p-0"">
                    <div class=""card-header bg-info-gradient text-white""><h3 class=""card-title""></h3></div>
                    <div class=""card-body p-4"">
                        ");
            // Opens a tag helper scope for the form element. The lambda holds the child content
            // and only writes it when SetOutputContentAsync or a tag helper asks for it.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "946b065179fe409b598454af0798d306191d3ce0af4073b4bfc6985abd5282738109", async() => {
                WriteLiteral(@"
                            <div class=""row"">
                                <div class=""col-xl-9 col-lg-6 col-md-5 col-sm-6"">
                                    <div class=""form-group d-flex"">
                                        <label class=""form-label w-20"" for=""GroupName"">");
#nullable restore
                                                                                Write(DrabeniaGlobalization.Translation.Translate(translations, "Group Name"));

#nullable disable
                // GroupName and GroupId are the field names that serialize() sends to GroupSave.
                // This blank form always posts GroupId 0, while each edit form posts its own
                // group's id.
                WriteLiteral("</label>\r\n                                        <input type=\"text\" class=\"form-control\" id=\"GroupName\" name=\"GroupName\" value=\"\" />\r\n                                        <input type=\"hidden\" class=\"form-control\" id=\"GroupId\" name=\"GroupId\" value=\"0\" />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"col-xl-3 col-lg-6 col-md-7 col-sm-6\">\r\n                                    <div class=\"float-sm-end float-none my-1\">                                       \r\n                                        <button type=\"button\" class=\"btn btn-danger me-2 btn-form-close\" data-id=\"0\">");
#nullable restore
                                                                                                                                  Write(DrabeniaGlobalization.Translation.Translate(translations, "Cancel"));

#nullable disable
                WriteLiteral("</button>\r\n                                        <button type=\"button\" class=\"btn btn-success me-2 btn-form-save\" data-id=\"0\">");
#nullable restore
                                                                                                                                  Write(DrabeniaGlobalization.Translation.Translate(translations, "Submit"));

#nullable disable
                WriteLiteral("</button>\r\n                                    </div>\r\n                                </div>\r\n                            </div>\r\n                        ");
            }
            );
            // With method post, FormTagHelper adds an antiforgery token by default, and
            // RenderAtEndOfFormTagHelper writes it before the closing tag. This puts the token
            // among the fields that serialize() posts.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The method comes from the shared static "post" attribute. Adding that attribute to
            // the context as well keeps method="post" in the rendered tag.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // The fixed id and name group-form-0 are plain HTML attributes. The save handler finds
            // this form through that id when data-id is 0.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no tag helper has set the content, the child lambda is rendered now, so the
            // form's fields appear inside the tag.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ends the scope opened by Begin and restores the outer context. Begin and End must
            // stay paired, or later tag helpers would run in the wrong scope.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div>\r\n<div id=\"group-load-0\" style=\"display:none;text-align:center;width:100%;padding:10px 0;\"><img src=\"/templates/default/assets/img/loading.png\"");
            // The spinner's alt text is the translated "Loading" string, written as an encoded
            // attribute value.
            BeginWriteAttribute("alt", " alt=\"", 3495, "\"", 3548, 1);
#nullable restore
WriteAttributeValue("", 3501, DrabeniaGlobalization.Translation.Translate(translations, "Loading"), 3501, 47, false);

#nullable disable
            EndWriteAttribute();
            // Pressing Enter in #search-text calls Search(false), which replaces the group list
            // with the server's filtered result.
            WriteLiteral(" style=\"width: 50px;\" /></div>\r\n<!-- -->\r\n<div class=\"row row-cards\">\r\n    <div class=\"col-xl-12 col-lg-12\">\r\n        <div class=\"row\">\r\n            <div class=\"col-xl-12\">\r\n                <div class=\"card p-0\">\r\n                    <div class=\"card-body p-4\">\r\n                        <div class=\"row\">\r\n                            <div class=\"col-xl-12 col-lg-12 col-md-12 col-sm-12\">\r\n                                <div class=\"input-group d-flex w-100 float-start my-1\">\r\n                                    <input type=\"text\" id=\"search-text\" class=\"form-control\" placeholder=\"Search ...\" />\r\n                                    <button class=\"btn input-group-text bg-transparent text-muted\">\r\n                                        <i class=\"fa fa-search fs-16\" aria-hidden=\"true\"></i>\r\n                                    </button>\r\n                                </div>\r\n                            </div>\r\n                        </di");
            WriteLiteral("v>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n");
#nullable restore
            // Set after the header card has been written, so only the group cards get these
            // classes. The title's btn-edit class matches the script's edit handler, which reads
            // data-id from the clicked element.
            archiveModel.TitleCssClass = "btn-edit";
            archiveModel.HeaderCssClass = "bg-primary text-white";

#nullable disable
            WriteLiteral("        </div>\r\n        <div class=\"row\" id=\"page-sortable\">\r\n");
#nullable restore
             // With an empty list no cards are written, and #page-sortable stays empty. Search
             // copies the contents of this container from a fresh request, so its id must stay on
             // the element that wraps the loop.
             foreach (DrabeniaClassLibrary.Models.Auth.Group group in Model.ModelList)
            {
                // The card title comes from group.ToString(), and DataId carries the group id into
                // the card that ArchiveCardElement builds.
                archiveModel.Title = group.ToString();
                archiveModel.DataId = group.GroupId.ToString();
                // The list is cleared on each pass, so every group card gets exactly three
                // buttons: delete, permissions, edit. No button left over from the header or the
                // previous group survives.
                archiveModel.Buttons.Clear();
                archiveModel.Buttons.Add(new ButtonModel()
                {
                    Title = "<i class='fa fa-trash-o'></i>",
                    CssClass = "btn-danger btn-delete-item",
                });

                archiveModel.Buttons.Add(new ButtonModel()
                {
                    Title = "<i class='fa fa-cube'></i>",
                    CssClass = "btn-primary me-2 btn-edit-permission",
                });

                archiveModel.Buttons.Add(new ButtonModel()
                {
                    Title = "<i class='fa fa-edit'></i>",
                    CssClass = "btn-primary me-2 btn-edit",
                });

#nullable disable
                // The wrapper's id is the bare group id. For example, GroupId 7 gives id="7", next
                // to group-load-7, group-formcard-7, group-form-7 and group-permission-formcard-7
                // below.
                WriteLiteral("                <div class=\"col-xl-12 sortable-page-item\"");
                BeginWriteAttribute("id", " id=\"", 5499, "\"", 5520, 1);
#nullable restore
WriteAttributeValue("", 5504, group.GroupId, 5504, 16, false);

#nullable disable
                EndWriteAttribute();
                WriteLiteral(">\r\n                    ");
#nullable restore
               // Writes this group's card with the values set in this pass, and leaves it
               // unencoded like the header card.
               Write(Html.Raw(ArchiveCard.ArchiveCardElement(archiveModel)));

#nullable disable
                WriteLiteral("\r\n                </div>\r\n");
                WriteLiteral("                <div");
                // Per-group spinner. ShowGroupPermissions shows it while the permission request
                // runs and hides it once the reply has been inserted.
                BeginWriteAttribute("id", " id=\"", 5647, "\"", 5679, 2);
                WriteAttributeValue("", 5652, "group-load-", 5652, 11, true);
#nullable restore
WriteAttributeValue("", 5663, group.GroupId, 5663, 16, false);

#nullable disable
                EndWriteAttribute();
                WriteLiteral(" style=\"display:none;text-align:center;width:100%;padding:10px 0;\"><img src=\"/templates/default/assets/img/loading.png\"");
                BeginWriteAttribute("alt", " alt=\"", 5799, "\"", 5852, 1);
#nullable restore
WriteAttributeValue("", 5805, DrabeniaGlobalization.Translation.Translate(translations, "Loading"), 5805, 47, false);

#nullable disable
                EndWriteAttribute();
                WriteLiteral(" style=\"width: 50px;\" /></div>\r\n                <div");
                // The hidden edit card for this group. The btn-edit handler toggles it, and the
                // btn-form-close handler hides it.
                BeginWriteAttribute("id", " id=\"", 5905, "\"", 5941, 2);
                WriteAttributeValue("", 5910, "group-formcard-", 5910, 15, true);
#nullable restore
WriteAttributeValue("", 5925, group.GroupId, 5925, 16, false);

#nullable disable
                EndWriteAttribute();
                WriteLiteral(" class=\"row row-cards\" style=\"display:none;\">\r\n                    <div class=\"col-xl-12 col-lg-12\">\r\n                        <div class=\"card p-0\">\r\n                            <div class=\"card-header bg-primary text-white\"><h3 class=\"card-title\">");
#nullable restore
                                                                                           Write(DrabeniaGlobalization.Translation.Translate(translations, "Edit Group"));

#nullable disable
                WriteLiteral("</h3></div>\r\n                            <div class=\"card-body p-4\">\r\n                                ");
                // Same structure as the blank form, but the fields are filled in from the group
                // and the ids and data-ids use the group's id instead of 0.
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "946b065179fe409b598454af0798d306191d3ce0af4073b4bfc6985abd52827317978", async() => {
                    WriteLiteral(@"
                                    <div class=""row"">
                                        <div class=""col-xl-9 col-lg-6 col-md-5 col-sm-6"">
                                            <div class=""form-group d-flex"">
                                                <label class=""form-label w-20"" for=""GroupName"">");
#nullable restore
                                                                                        Write(DrabeniaGlobalization.Translation.Translate(translations, "Group Name"));

#nullable disable
                    WriteLiteral("</label>\r\n                                                <input type=\"text\" class=\"form-control\" id=\"GroupName\" name=\"GroupName\"");
                    BeginWriteAttribute("value", " value=\"", 6927, "\"", 6948, 1);
#nullable restore
// The current group name is encoded into the value attribute, so the edit field opens with the
// existing name.
WriteAttributeValue("", 6935, group.Name, 6935, 13, false);

#nullable disable
                    EndWriteAttribute();
                    WriteLiteral(" />\r\n                                                <input type=\"hidden\" class=\"form-control\" id=\"GroupId\" name=\"GroupId\"");
                    BeginWriteAttribute("value", " value=\"", 7071, "\"", 7095, 1);
#nullable restore
// The hidden GroupId carries this group's id into the GroupSave post. The blank form's value of 0
// sends a different id.
WriteAttributeValue("", 7079, group.GroupId, 7079, 16, false);

#nullable disable
                    EndWriteAttribute();
                    WriteLiteral(@" />
                                            </div>
                                        </div>
                                        <div class=""col-xl-3 col-lg-6 col-md-7 col-sm-6"">
                                            <div class=""float-sm-end float-none my-1"">                                                        
                                                <button type=""button"" class=""btn btn-danger me-2 btn-form-close"" data-id=""");
#nullable restore
                                                                                       // Both buttons carry the group id in data-id. The
                                                                                       // close handler uses it to find group-formcard-{id},
                                                                                       // and the save handler uses it to find
                                                                                       // group-form-{id}.
                                                                                       Write(group.GroupId);

#nullable disable
                    WriteLiteral("\">");
#nullable restore
                                                                                                    Write(DrabeniaGlobalization.Translation.Translate(translations, "Cancel"));

#nullable disable
                    WriteLiteral("</button>\r\n                                                <button type=\"button\" class=\"btn btn-success me-2 btn-form-save\" data-id=\"");
#nullable restore
                                                                                                        Write(group.GroupId);

#nullable disable
                    WriteLiteral("\">");
#nullable restore
                                                                                                                Write(DrabeniaGlobalization.Translation.Translate(translations, "Submit"));

#nullable disable
                    WriteLiteral("</button>\r\n                                            </div>\r\n                                        </div>\r\n                                    </div>\r\n                                ");
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
                // Reuses the shared "post" attribute. Unlike the blank form, the id and name below
                // are built for each group instead of taken from the fixed static attributes.
                __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
                // The id is built from two parts, the literal "group-form-" followed by the group
                // id. For GroupId 7 this gives id="group-form-7", which the save handler
                // serializes.
                BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "id", 2, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                AddHtmlAttributeValue("", 6365, "group-form-", 6365, 11, true);
#nullable restore
AddHtmlAttributeValue("", 6376, group.GroupId, 6376, 16, false);

#nullable disable
                EndAddHtmlAttributeValues(__tagHelperExecutionContext);
                // The name is built the same way as the id and gets the same value.
                BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "name", 2, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                AddHtmlAttributeValue("", 6400, "group-form-", 6400, 11, true);
#nullable restore
AddHtmlAttributeValue("", 6411, group.GroupId, 6411, 16, false);

#nullable disable
                EndAddHtmlAttributeValues(__tagHelperExecutionContext);
                // Runs the form tag helpers for this group's form, which also adds the antiforgery
                // token to it.
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                            </div>\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n                <div");
                // Empty permission panel. ShowGroupPermissions fills it with HTML returned by
                // GroupPermissions, and the chk-permission checkboxes come from that reply, not
                // from this page.
                BeginWriteAttribute("id", " id=\"", 8155, "\"", 8202, 2);
                WriteAttributeValue("", 8160, "group-permission-formcard-", 8160, 26, true);
#nullable restore
WriteAttributeValue("", 8186, group.GroupId, 8186, 16, false);

#nullable disable
                EndWriteAttribute();
                WriteLiteral(" data-id=\"");
#nullable restore
                                                                                      Write(group.GroupId);

#nullable disable
                WriteLiteral("\" style=\"display:none;\"></div>\r\n");
#nullable restore
            }

#nullable disable
            WriteLiteral("        </div>\r\n\r\n    </div>\r\n</div>\r\n\r\n");
#nullable restore
  
    // The script binds its handlers on body using delegation. This lets them still fire on cards
    // that Search has replaced after the page first loaded.
    DefineSection("JS", async() => {
        // A permission checkbox change sends a GET to GroupPermissionSave with four values: the
        // group id, the permission id, the checkbox name as the permission code, and the checked
        // state. All four are read from attributes that the GroupPermissions reply must supply.
        WriteLiteral(@"
    <!-- Notification JS -->
    <script src=""/Administrator/assets/plugins/notify/js/notifIt.js""></script>

    <script type=""text/javascript"">
        
        $(""#search-text"").on(""keyup"", function (e) {
            if (e.which == 13) {
                Search(false);
            }
        });

        $(""body"").on(""change"", "".chk-permission"", function () {
            var GroupId = $(this).attr(""data-groupid"");
            var GroupPermissionId = $(this).attr(""data-id"");
            var PermissionCode = $(this).attr(""name"");
            var IsChecked = $(this).is(':checked');
            
            $.ajax({
                type: ""GET"",
                url: ""/Administrator/Authorization/GroupPermissionSave?GroupId="" + GroupId + ""&GroupPermissionId="" + GroupPermissionId + ""&PermissionCode="" + PermissionCode + ""&IsChecked="" + IsChecked,
                dataType: ""html"",
                cache: false,
                beforeSend: function () {
                    
                },
");
        // The outcome is read from a #Result element in the reply. "Success" reloads the
        // permission panel, "Error" shows a notice, and a reply without #Result, where the value
        // is undefined, reloads the whole page.
        WriteLiteral(@"                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    if (Result == ""Success"") {
                        notificate(""success"", data, true);
                        ShowGroupPermissions(GroupId);
                    }
                    else if (Result == ""Error"") { notificate(""error"", data, true); }
                    else { location.reload(); }
                }
            });

            
        });

        $(""body"").on(""click"", "".btn-add-new"", function () {
            if ($(""#group-formcard-0"").css(""display"") == ""none"") {
                $(""#group-formcard-0"").show(""slow"");
            }else{
                $(""#group-formcard-0"").hide(""slow"");
            }
        });

        $(""body"").on(""click"", "".btn-edit"", function () {
            var GroupId = $(this).attr(""data-id"");
            if ($(""#group-formcard-"" + GroupId).css(""display"") == ""none"") {
                $(""#group-formcar");
        // Opening the edit form hides the same group's permission panel. The permission handler
        // below hides the edit form before loading permissions, so these two handlers never leave
        // both open.
        WriteLiteral(@"d-"" + GroupId).show(""slow"");
                $(""#group-permission-formcard-"" + GroupId).hide(""slow"");
            } else {
                $(""#group-formcard-"" + GroupId).hide(""slow"");
            }
        });

        $(""body"").on(""click"", "".btn-edit-permission"", function () {
            var GroupId = $(this).attr(""data-id"");
            if ($(""#group-permission-formcard-"" + GroupId).css(""display"") == ""none"") {
                $(""#group-formcard-"" + GroupId).hide(""slow"");
                ShowGroupPermissions(GroupId);
            }else{
                $(""#group-permission-formcard-"" + GroupId).hide(""slow"");
            }
        });

        $(""body"").on(""click"", "".btn-form-save"", function () {
            var groupId = $(this).attr(""data-id"");
            var DATA = $(""#group-form-"" + groupId).serialize();
            var url = ""/Administrator/Authorization/GroupSave"";
            Save(DATA, url, function () {
                $(""#search-text"").val("""");
                Search(false);
            });
        });

   ");
        // Close hides both the blank card and the card for the clicked id. With data-id 0 the same
        // card is hidden twice, which has no further effect.
        WriteLiteral(@"     $(""body"").on(""click"", "".btn-form-close"", function () {
            var Id = $(this).attr(""data-id"");
            $(""#group-formcard-0"").hide(""slow"");
            $(""#group-formcard-"" + Id).hide(""slow"");
        });
        
        $(""body"").on(""click"", "".btn-delete-item"", function () {
            var Id = $(this).attr(""data-id"");
            $.ajax({
                type: ""GET"",
                url: ""/Administrator/Authorization/GroupDelete?GroupId="" + Id,
                dataType: ""html"",
                cache: false,
                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    if (Result == ""Success"") {
                        notificate(""success"", data, true);
                        Search(false);
                    }else if (Result == ""Error"") { 
                        notificate(""error"", data, true); 
                    } else { 
                        location.reload(); 
               ");
        // Search re-requests this same page with SearchText URL-encoded and takes only
        // #page-sortable from the reply. isAppend false replaces the list and true adds to it. After a
        // successful save the search box is emptied first, so that refresh shows every group.
        WriteLiteral(@"     }
                },
                error: function () {
                    notificate(""error"", ""A server-related error has occurred!"", true);
                }
            });
        });

        function Search(isAppend) {
            var searchText = $(""#search-text"").val();
            var url = ""/Administrator/Authorization/Groups?SearchText="" + encodeURIComponent(searchText);
            $.ajax({
                type: ""GET"",
                url: url,
                dataType: ""html"",
                cache: false,
                success: function (data) {
                    var toAppendPages = $(""<div />"").append(data).find(""#page-sortable"").html();
                    if (toAppendPages != undefined && toAppendPages != """") {
                        if (isAppend) {
                            $(""#page-sortable"").append(toAppendPages);
                        } else {
                            $(""#page-sortable"").html(toAppendPages);
                        }
                    }
        ");
        // Each call fetches the permissions again, then empties and replaces the panel. After the
        // spinner is hidden, the panel slides in, so the latest saved state always replaces the
        // earlier one.
        WriteLiteral(@"        }
            });
        }

        function ShowGroupPermissions(GroupId) {
            $.ajax({
                type: ""GET"",
                url: ""/Administrator/Authorization/GroupPermissions?GroupId="" + GroupId,
                dataType: ""html"",
                cache: false,
                beforeSend: function () {
                    $(""#group-load-"" + GroupId).show();
                },
                success: function (data) {
                    $(""#group-permission-formcard-"" + GroupId).empty();
                    $(""#group-permission-formcard-"" + GroupId).html(data);
                    $(""#group-load-"" + GroupId).hide();
                    $(""#group-permission-formcard-"" + GroupId).show(""slow"");
                }
            });
        }

        function Save(DATA, url, done) {
            $.ajax({
                type: ""POST"",
                url: url,
                dataType: ""html"",
                data: DATA,
                cache: false,
                b");
        // While the request runs, every .btn-success on the page is greyed out and disabled, not
        // just the clicked one. Both success and error restore all of them with the fixed label
        // "Submit".
        WriteLiteral(@"eforeSend: function () {
                    $("".form-result-addsave"").html("""");
                    $("".btn-success"").css(""background-color"", ""gray"");
                    $("".btn-success"").html(""<i class='fa fa-spinner fa-spin' style='color:white;left: 317px;'></i> Loading"");
                    $("".btn-success"").attr(""disabled"", true);
                },
                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    $("".form-result-addsave"").html(data);
                    $("".btn-success"").css(""background-color"", ""#0c5d1f"");
                    $("".btn-success"").html(""Submit"");
                    $("".btn-success"").attr(""disabled"", false);
                    if (Result == ""Success"") {
                        notificate(""success"", data, true);
                        //setInterval(function() { location.reload(); }, 1700);
                        done();
                    }
                    else if (Result == ""Error"") { notificate(""erro");
        // An "Error" reply only shows a notice, and done() is not called. Any reply without
        // #Result reloads the page, and a failed request re-enables the buttons and shows a
        // generic error.
        WriteLiteral(@"r"", data, true); }
                    else { location.reload(); }
                },
                error: function () {
                    $("".btn-success"").css(""background-color"", ""#0c5d1f"");
                    $("".btn-success"").html(""Submit"");
                    $("".btn-success"").attr(""disabled"", false);
                    notificate(""error"", ""A server-related error has occurred!"", true);
                }
            });
        }


    </script>
");
    });

#nullable disable
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are filled from dependency injection when the page is
        /// activated, before ExecuteAsync runs. ExecuteAsync uses Html for Html.Raw.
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
        #nullable disable
        #nullable restore
        /// <summary>
        /// The context of the form currently being rendered. Begin replaces it and End restores the
        /// outer one.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext = default!;
        #nullable disable
        /// <summary>
        /// Runs every tag helper added to a context in turn, so they can build that element's
        /// output.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #nullable restore
        private string __tagHelperStringValueBuffer = default!;
        #nullable disable
        /// <summary>
        /// Backing field for the scope manager below. It stays null until the first form is
        /// rendered.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created lazily on first use and tied to the page's writing-scope methods. This is how a
        /// form's child content is written into a buffer instead of straight to the response.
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
        /// Reassigned for each form that is rendered, so it only ever refers to the most recent
        /// form's tag helper.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        /// <summary>
        /// Shared by the blank form and every group form to set method="post".
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("method", "post", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The fixed id for the blank form only. The group forms build their ids from the group id.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("group-form-0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", new global::Microsoft.AspNetCore.Html.HtmlString("group-form-0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
