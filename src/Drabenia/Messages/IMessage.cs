namespace Drabenia.Messages
{
    /// <summary>
    /// Marks a class whose public constants are messages (MessageTools.GetAllMessages).
    /// </summary>
    public interface IMessage
    {
    }
}
