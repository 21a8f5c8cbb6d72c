namespace DrabeniaGlobalization.Models
{
    /// <summary>
    /// One entry of a language file: the source text (Statement, unique in its file) and its
    /// translation. Id is given by the file (1, 2, ...) and never reused after a delete.
    /// </summary>
    public class TranslationModel
    {
        public long Id { get; set; }
        public string Statement { get; set; }
        public string Translation { get; set; }
        public TranslationType Type { get; set; }
    }
}
