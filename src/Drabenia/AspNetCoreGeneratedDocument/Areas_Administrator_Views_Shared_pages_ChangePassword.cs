/*
 * Renders an administrator change-password page from an AdminViewModel: it builds a translation
 * dictionary from the model's domain name and user language, then writes a form holding three
 * password inputs, a hidden loader, a result area and Update and Cancel buttons, passing every
 * visible label through Translation.Translate. The form markup is produced inside a lambda that
 * the tag-helper scope manager buffers and that the form and render-at-end-of-form tag helpers
 * wrap before it reaches the response. A "JS" section then emits jQuery script that serializes the
 * form, posts it with AJAX and puts the returned HTML into the result area. Both the form lambda
 * and the section lambda capture the same translations dictionary, so that dictionary must be
 * built first in ExecuteAsync.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    #line hidden
    #nullable restore
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Razor.TagHelpers;
#nullable restore
#line (1,2)-(1,45) "/Areas/Administrator/Views/_ViewImports.cshtml"
using DrabeniaGlobalization

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (2,2)-(2,27) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (4,2)-(4,29) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia.Messages

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (5,2)-(5,33) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia.Controllers

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (9,2)-(9,30) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia.Models

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (11,2)-(11,53) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia.Areas.Administrator.Models

#line default
#line hidden
#nullable disable
;
#nullable restore
#line (15,2)-(15,56) "/Areas/Administrator/Views/_ViewImports.cshtml"
using Drabenia.Areas.Administrator.Controllers

#line default
#line hidden
#nullable disable
;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Administrator_Views_Shared_pages_ChangePassword : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Drabenia.Areas.Administrator.Models.AdminViewModel>
    #nullable disable
    {
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Holds the context of the tag-helper element now being rendered; Begin on the scope
        /// manager sets it and End restores the enclosing one, so each Begin must be paired with an
        /// End.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner per page instance; it runs every tag helper added to the current execution
        /// context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        #pragma warning restore 0169
        /// <summary>
        /// Created lazily on first use and then reused; the page's own StartTagHelperWritingScope
        /// and EndTagHelperWritingScope are handed in so that a tag helper's body output is
        /// buffered as that helper's content rather than written straight to the response.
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
        /// Instances are created by CreateTagHelper in ExecuteAsync and attached to the form's
        /// execution context there.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        /// <summary>
        /// Static and shared by all renders; the script's $("#ChangePassword-form").serialize()
        /// finds the form through this id, so renaming it silently stops the POST from carrying the
        /// password fields.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("ChangePassword-form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", new global::Microsoft.AspNetCore.Html.HtmlString("ChangePassword-form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        /// <summary>
        /// Set by the view activator through RazorInject before ExecuteAsync runs; the private
        /// setter means page code never assigns it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        #pragma warning restore 0649
        #pragma warning disable 0649
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        #pragma warning restore 0649
        #pragma warning disable 0649
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        #pragma warning restore 0649
        #pragma warning disable 0649
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        #pragma warning restore 0649
        #pragma warning disable 0649
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Drabenia.Areas.Administrator.Models.AdminViewModel> Html { get; private set; }
        #pragma warning restore 0649
        #pragma warning disable 1998
        /// <summary>
        /// Order matters: the dictionary is built, the form element is begun, helpers and
        /// attributes are added, the helpers run, the buffered output is written, the scope is
        /// ended, and only then is the JS section registered.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (2,148)-(2,234) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
 // Every later Translate call reads this dictionary, including the calls inside the JS section,
 // which run later but still see it because the lambda captures the local.
 Dictionary<string, string> translations = Translation.GetDocument(HostContext.GetTranslationFilePath(Model.DomainName, Model.UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());

#line default
#line hidden
#nullable disable
            // StartTagAndEndTag renders the form as an open and close tag pair; the async lambda
            // is the element's body and is not run here but only when the content is asked for,
            // for example by SetOutputContentAsync below.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "d4b8bcf4721ac0d117785a4b0dc1801300b5a7333a00b9033ccd364d7eb40dbd5027", async() => {
                WriteLiteral(@"
    <!-- PAGE-HEADER -->
    <div class=""page-header"">
        <h1 class=""page-title"">");
#nullable restore
#line (295,33)-(295,60) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
Write(Translation.Translate(translations, "Edit Password"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</h1>
        <div>
            <ol class=""breadcrumb"">
                <li class=""breadcrumb-item""><a href=""javascript:void(0)"">Profile</a></li>
                <li class=""breadcrumb-item active"" aria-current=""page"">");
#nullable restore
#line (298,74)-(298,101) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                                                   Write(Translation.Translate(translations, "Edit Password"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</li>
            </ol>
        </div>
    </div>
    <!-- PAGE-HEADER END -->

    <!-- ROW-1 OPEN -->
    <div class=""row"">
        <div class=""col-xl-12"">
            <div class=""card"">
                <div class=""card-body"">
                    <div class=""form-group"">
                        <label class=""form-label"">");
#nullable restore
#line (308,52)-(308,86) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                            Write(Translation.Translate(translations, "Current Password"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</label>
                        <div class=""wrap-input100 validate-input input-group"" id=""Password-toggle"">
                            <a href=""javascript:void(0)"" class=""input-group-text bg-white text-muted"">
                                <i class=""zmdi zmdi-eye text-muted"" aria-hidden=""true""></i>
                            </a>
                            <input class=""input100 form-control"" type=""password""");
                // The final argument says one attribute value follows, so exactly one
                // WriteAttributeValue call must sit between this and EndWriteAttribute for the
                // placeholder attribute to be closed correctly.
                BeginWriteAttribute("placeholder", " placeholder=\"", 1578, "\"", 1635, 1);
#nullable restore
#line (311,124)-(311,167) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
// The last argument false marks the value as non-literal, so the translated placeholder text is
// HTML-encoded as it is written.
WriteAttributeValue("", 1592, Translation.Translate(translations, "Current Password"), 1592, 43, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                // The name attribute is the key that serialize() sends in the POST body, while the
                // id is what the Cancel handler uses to clear the field; both must stay in step
                // with the script.
                WriteLiteral(" name=\"CurrentPassword\" id=\"CurrentPassword\" autocomplete=\"current-password\" />\r\n                        </div>\r\n                    </div>\r\n                    <div class=\"form-group\">\r\n                        <label class=\"form-label\">");
#nullable restore
#line (315,52)-(315,83) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                            Write(Translation.Translate(translations, "New Password"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</label>
                        <div class=""wrap-input100 validate-input input-group"" id=""Password-toggle1"">
                            <a href=""javascript:void(0)"" class=""input-group-text bg-white text-muted"">
                                <i class=""zmdi zmdi-eye text-muted"" aria-hidden=""true""></i>
                            </a>
                            <input class=""input100 form-control"" type=""password""");
                BeginWriteAttribute("placeholder", " placeholder=\"", 2335, "\"", 2388, 1);
#nullable restore
#line (318,124)-(318,164) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
WriteAttributeValue("", 2349, Translation.Translate(translations, "New Password"), 2349, 39, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                // Both the new and the confirm field use autocomplete="new-password", so a browser
                // offering a generated password can fill either one.
                WriteLiteral(" name=\"NewPassword\" id=\"NewPassword\" autocomplete=\"new-password\" />\r\n                        </div>\r\n                    </div>\r\n                    <div class=\"form-group\">\r\n                        <label class=\"form-label\">");
#nullable restore
#line (322,52)-(322,86) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                            Write(Translation.Translate(translations, "Confirm Password"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</label>
                        <div class=""wrap-input100 validate-input input-group"" id=""Password-toggle2"">
                            <a href=""javascript:void(0)"" class=""input-group-text bg-white text-muted"">
                                <i class=""zmdi zmdi-eye text-muted"" aria-hidden=""true""></i>
                            </a>
                            <input class=""input100 form-control"" type=""password""");
                BeginWriteAttribute("placeholder", " placeholder=\"", 3080, "\"", 3137, 1);
#nullable restore
#line (325,124)-(325,167) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
WriteAttributeValue("", 3094, Translation.Translate(translations, "Confirm Password"), 3094, 43, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                // The loader starts hidden with display:none and is only shown by the script's
                // beforeSend handler; the empty result div below receives the server's HTML
                // response.
                WriteLiteral(" name=\"ConfirmPassword\" id=\"ConfirmPassword\" autocomplete=\"new-password\" />\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n\r\n                <div class=\"form-group\" id=\"from-loading\" style=\"display: none;\"><img src=\"/Administrator/assets/images/loader.svg\"");
                BeginWriteAttribute("alt", " alt=\"", 3432, "\"", 3485, 1);
#nullable restore
#line (329,150)-(329,194) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
WriteAttributeValue("", 3438, Translation.Translate(translations, "Loading"), 3438, 47, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                // Update and Cancel are anchors with javascript:void(0), not submit buttons, so
                // clicking them never posts the form natively; only the script's click handlers
                // act on them.
                WriteLiteral(" /></div>\r\n                <div class=\"form-group\" id=\"from-result\"></div>\r\n\r\n                <div class=\"card-footer text-end\">\r\n                    <a href=\"javascript:void(0)\" class=\"btn btn-primary\" id=\"UpdatePassword\">");
#nullable restore
#line (332,98)-(332,122) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                                                                                      Write(Translation.Translate(translations, "Update"));

#line default
#line hidden
#nullable disable
                WriteLiteral("</a>\r\n                    <a href=\"javascript:void(0)\" class=\"btn btn-danger\" id=\"UpdateCancel\">");
#nullable restore
#line (333,96)-(333,121) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
                                                                                                    Write(Translation.Translate(translations, "Cancel"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</a>
                </div>
            </div>
        </div>
    </div>
    <!-- ROW-1 CLOSED -->
");
            }
            );
            // The two tag helpers are added to the form's context in this order and the runner
            // processes them together before the output is written.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper replaced the body, SetOutputContentAsync runs the body lambda so the
            // inputs and buttons are actually placed inside the form output.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Pops this form's scope so that later writes go to the page again instead of into the
            // form's buffer.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            // Registers the script as a named section for the layout to place; Razor reports an
            // error when a defined section is neither rendered nor ignored by the layout.
            DefineSection("JS", async() => {
                // Anchors do not honour a disabled attribute by themselves, so the click handler
                // checks it explicitly; beforeSend sets it and the success and error handlers
                // clear it, which keeps a second click from posting again while a request is
                // pending.
                WriteLiteral(@"
    <script src=""/Administrator/assets/js/show-password.min.js""></script>
    <script>
        $(""#UpdatePassword"").click(function(){
            if ($(""#UpdatePassword"").attr(""disabled"")) { return; }
            var DATA = $(""#ChangePassword-form"").serialize();
            $.ajax({
                type: ""post"",
                url: ""/Administrator/Profile/ChangePasswordSave"",
                dataType: ""html"",
                data: DATA,
                cache: false,
                beforeSend: function () {
                    $(""#from-loading"").show();
                    $(""#from-result"").hide();
                    $(""#UpdatePassword"").css(""background-color"", ""gray"");
                    $(""#UpdatePassword"").html(""<i class='fa fa-spinner fa-spin' style='color:white;left: 317px;'></i> ");
#nullable restore
#line (357,109)-(357,135) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
// The translated "Loading" text is placed inside a double-quoted JavaScript string that is passed
// to .html(), so the encoded output is what ends up inside the button's markup next to the spinner
// icon.
Write(Translation.Translate(translations, "Loading"));

#line default
#line hidden
#nullable disable
                WriteLiteral(@""");
                    $(""#UpdatePassword"").attr(""disabled"", true);
                },
                success: function (data) {
                    var Result = $(""<div />"").append(data).find(""#Result"").html();
                    $(""#from-result"").html(data);
                    $(""#from-loading"").hide();
                    $(""#from-result"").show();
                    $(""#UpdatePassword"").html(""");
#nullable restore
#line (363,50)-(363,77) "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml"
// On success the button label is reset to the translated "Update" text, re-enabled and recoloured,
// and the whole response HTML is shown in the result area whatever it contains.
Write(Translation.Translate(translations, "Update"));

#line default
#line hidden
#nullable disable
                // A failed request puts the loader and the button back the same way and shows a
                // notice.
                WriteLiteral(@""");
                    $(""#UpdatePassword"").attr(""disabled"", false);
                    $(""#UpdatePassword"").css(""background-color"", ""#0c5d1f"");
                },
                error: function () {
                    $(""#from-loading"").hide();
                    $(""#UpdatePassword"").html(""");
                Write(Translation.Translate(translations, "Update"));
                // The error notice is a fixed English string that does not go through Translate,
                // unlike every other visible text on this page.
                WriteLiteral(@""");
                    $(""#UpdatePassword"").attr(""disabled"", false);
                    $(""#UpdatePassword"").css(""background-color"", ""#0c5d1f"");
                    notificate(""error"", ""A server-related error has occurred!"", true);
                }
            });
        });
        $(""#UpdateCancel"").click(function(){
            $(""#CurrentPassword"").val("""");
            $(""#NewPassword"").val("""");
            $(""#ConfirmPassword"").val("""");
        });
    </script>
");
            }
            );
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
