namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// Where on a page a widget is placed (both spellings the code uses).
    /// </summary>
    public enum AddonLocation
    {
        Header,
        Left,
        Content,
        Right,
        Footer,
        header,
        left,
        content,
        right,
        footer
    }
}
