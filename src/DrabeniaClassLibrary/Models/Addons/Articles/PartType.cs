namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// The kinds of block an article part can be.
    /// </summary>
    public enum PartType
    {
        Text,
        Instagram,
        Facebook,
        Twitter,
        Youtube,
        BlockQuote,
        TextRight,
        TextLeft,
        Image
    }
}
