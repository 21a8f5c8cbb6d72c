namespace DrabeniaClassLibrary.Models.Addons.FindSuri
{
    /// <summary>
    /// A missing person as the FindSuri page shows it (a plain object, not a table).
    /// </summary>
    public class MissingPeople
    {
    }
}
