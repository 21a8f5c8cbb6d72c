namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// Where on a page a widget is placed.
    /// </summary>
    public enum AddonLocation
    {
        Header,
        Left,
        Content,
        Right,
        Footer
    }
}
