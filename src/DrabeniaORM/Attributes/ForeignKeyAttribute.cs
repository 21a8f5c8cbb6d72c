namespace DrabeniaORM.Attributes
{
    /// <summary>
    /// Marks a navigation property: a property whose type is another model. It is stored as a
    /// nullable column that holds the key of the referenced row.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
    }
}
