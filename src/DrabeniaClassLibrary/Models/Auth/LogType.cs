/*
 * The values follow declaration order, from New as 0 to upload as 18. So Delete is 9 and delete is
 * 17: distinct members that differ only in case.
 */
namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// The titles of administration log entries.
    /// </summary>
    public enum LogType
    {
        New,
        Add,
        Edit,
        Edited,
        Modify,
        Status,
        Active,
        Fixed,
        Sort,
        Delete,
        View,
        Create,
        Upload,
        UploadFile,
        ImagesUpload,
        insert,
        update,
        delete,
        upload
    }
}
