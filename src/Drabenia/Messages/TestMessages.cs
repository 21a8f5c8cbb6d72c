/*
 * Adds two constant test strings to a CommonMessages subclass that also implements IMessage.
 */
using Drabenia.Models;

namespace Drabenia.Messages
{
    public class TestMessages : CommonMessages, IMessage
    {
        public const string test1 = "Test Message 1";
        public const string test2 = "Test Message 2";
    }
}
