namespace DrabeniaGlobalization.Models
{
    /// <summary>
    /// Where an entry of a language file came from. The member names are stored in the file as
    /// they are written here.
    /// </summary>
    public enum TranslationType
    {
        /// <summary>Typed in by an administrator (ManageController.TranslationSave).</summary>
        language,

        /// <summary>Generated from the code's message constants (ManageController.TranslationCreator).</summary>
        model
    }
}
