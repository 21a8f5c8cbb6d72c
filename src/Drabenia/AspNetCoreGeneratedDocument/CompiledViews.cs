using Microsoft.AspNetCore.Razor.Hosting;

// The views that exist only as compiled classes, registered at the paths they were compiled from.
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Administrator_Views_Authorization_Groups), "mvc.1.0.view", "/Areas/Administrator/Views/Authorization/Groups.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Administrator_Views_Manage_Sections), "mvc.1.0.view", "/Areas/Administrator/Views/Manage/Sections.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Administrator_Views_Shared_ViewRes_Sections), "mvc.1.0.view", "/Areas/Administrator/Views/Shared/ViewRes/Sections.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Administrator_Views_Shared_pages_ChangePassword), "mvc.1.0.view", "/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Administrator_Views_Manage_TemplateSettings), "mvc.1.0.view", "/Areas/Administrator/Views/Manage/TemplateSettings.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_Shared_Addons_jalrelin_Layouts__layout10), "mvc.1.0.view", "/Views/Shared/Addons/jalrelin/Layouts/_layout10.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_Shared_Addons_Default_Layouts__layout10), "mvc.1.0.view", "/Views/Shared/Addons/Default/Layouts/_layout10.cshtml")]
[assembly: RazorCompiledItem(typeof(Drabenia.Views.Shared.Addons.uoe.Layouts.Layout3), "mvc.1.0.view", "/Views/Shared/Addons/uoe/Layouts/_layout3.cshtml")]
