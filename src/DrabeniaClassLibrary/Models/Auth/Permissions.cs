namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// The permission codes a group can hold on an administration page (both spellings the controllers use).
    /// </summary>
    public enum Permissions
    {
        Add,
        Edit,
        Delete,
        Sort,
        Status,
        Create,
        Update,
        add,
        edit,
        sort,
        enable,
        insert,
        update,
        delete,
        active
    }
}
