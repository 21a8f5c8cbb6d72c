namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// The kind of a template setting: a header or a footer file.
    /// </summary>
    public enum TemplateSettingType
    {
        Header,
        Footer
    }
}
