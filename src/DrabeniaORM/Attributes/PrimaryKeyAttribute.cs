namespace DrabeniaORM.Attributes
{
    /// <summary>
    /// Marks the key property of a model. The database generates its value on insert.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
