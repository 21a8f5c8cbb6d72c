namespace Drabenia.Messages
{
    /// <summary>
    /// The error codes that upload actions return in their JSON answers.
    /// </summary>
    public enum ErrorCode
    {
        login_error,
        permission_error,
        extension_error,
        upload_error
    }
}
