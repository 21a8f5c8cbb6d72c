/*
 * Collects, as strings, the values of all public fields on every type in the assembly containing
 * IMessage that implements an interface named IMessage, found through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Drabenia.Messages
{
    public static class MessageTools
    {

        /// <summary>
        /// return all message fields
        /// </summary>
        public static List<string> GetAllMessages()
        {
            var types = Assembly
                        .GetAssembly(typeof(IMessage)).GetTypes()
                        .Where(t => t.GetInterface("IMessage") != null).ToList();

            List<string> allMessages = new List<string>();
            foreach (var type in types)
            {
                //get current class fields
                var fieldsInfo = type.GetFields();

                foreach (var fieldInfo in fieldsInfo)
                {
                    // Each such field must be a constant, because GetRawConstantValue throws for
                    // any other field.
                    allMessages.Add(fieldInfo.GetRawConstantValue().ToString());
                }

            }
            return allMessages;
        }

    }
}
