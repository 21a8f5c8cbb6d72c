/*
 * Renders a section as a grid with a wide main column, a narrower side column and a footer row,
 * filling each with view components for the add-on entries in the dynamic model's ContentAddons,
 * RightAddons and FooterAddons lists. Each entry is a pair: its first item supplies the component
 * name and the AddonFile, and its second item the AddonSubFile. Every component gets the same
 * page, section, URLs and translations from the model. Components are awaited one at a time, so
 * the markup follows list order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Internal;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.Hosting;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Drabenia;

namespace AspNetCoreGeneratedDocument;

/// <summary>
/// Section layout with a main column, a side column and a footer row of add-on components.
/// </summary>
[RazorCompiledItemMetadata("Identifier", "/Views/Shared/Addons/jalrelin/Layouts/_layout10.cshtml")]
internal sealed class Views_Shared_Addons_jalrelin_Layouts__layout10 : RazorPage<dynamic>
{
	[RazorInject]
	public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;

	[RazorInject]
	public IUrlHelper Url { get; private set; } = default!;

	[RazorInject]
	public IViewComponentHelper Component { get; private set; } = default!;

	[RazorInject]
	public IJsonHelper Json { get; private set; } = default!;

	[RazorInject]
	public IHtmlHelper<dynamic> Html { get; private set; } = default!;

	public override async Task ExecuteAsync()
	{
		// The main column's classes go from full width to half width at the sm breakpoint and two
		// thirds at lg.
		WriteLiteral("<div class=\"section-content\">\r\n    <div class=\"row\">\r\n        <div class=\"col-12 col-sm-6 col-lg-8\">\r\n");
		foreach (var addon in Model.ContentAddons)
		{
			// Model is dynamic, so these casts and member lookups are checked only at runtime and
			// fail if the model's values have other types.
			Write(await Component.InvokeAsync(addon.Item1.ComponentName, new ComponentViewModel
			{
				AddonFile = (AddonFile)addon.Item1,
				AddonSubFile = (AddonSubFile)addon.Item2,
				Page = (Page)Model.Page,
				Section = (Section)Model.Section,
				SectionUrl = (string)Model.SectionUrl,
				Permalink = (string)Model.DetailPermalink,
				Translations = (Dictionary<string, string>)Model.Translations
			}));
		}
		// The side column is half width below lg and one third from lg, so with the main column it
		// fills a twelve-column row.
		WriteLiteral("        </div>\r\n        <div class=\"col-6 col-lg-4\">\r\n");
		foreach (var addon in Model.RightAddons)
		{
			Write(await Component.InvokeAsync(addon.Item1.ComponentName, new ComponentViewModel
			{
				AddonFile = (AddonFile)addon.Item1,
				AddonSubFile = (AddonSubFile)addon.Item2,
				Page = (Page)Model.Page,
				Section = (Section)Model.Section,
				SectionUrl = (string)Model.SectionUrl,
				Permalink = (string)Model.DetailPermalink,
				Translations = (Dictionary<string, string>)Model.Translations
			}));
		}
		WriteLiteral("        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n");
		foreach (var addon in Model.FooterAddons)
		{
			Write(await Component.InvokeAsync(addon.Item1.ComponentName, new ComponentViewModel
			{
				AddonFile = (AddonFile)addon.Item1,
				AddonSubFile = (AddonSubFile)addon.Item2,
				Page = (Page)Model.Page,
				Section = (Section)Model.Section,
				SectionUrl = (string)Model.SectionUrl,
				Permalink = (string)Model.DetailPermalink,
				Translations = (Dictionary<string, string>)Model.Translations
			}));
		}
		// Empty lists still leave their columns and row in the markup, just with nothing inside.
		WriteLiteral("    </div>\r\n</div>");
	}
}
