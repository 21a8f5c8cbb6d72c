/*
 * Carries a request id to an error view, and ShowRequestId is false when that id is null or empty.
 */
namespace Drabenia.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
