using Devart.Data.Universal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace QuareTix.GeODin
{
    public static class DBHelper
    {


        /// <summary>
        /// Placeholders are positional: each parameter, in collection order, fills the leftmost
        /// remaining '?'.
        /// </summary>
        public static string CommandToString(UniCommand command)
        {
            string retValue = command.CommandText;
            int position = 0;
            foreach (UniParameter parameter in command.Parameters)
            {
                // Once no '?' is left, any further parameters are skipped. The search goes on
                // behind the last inserted value, so a '?' inside a value is left as it is.
                int index = retValue.IndexOf('?', position);
                if (index >= 0)
                {
                    string replacementValue = string.Format(CultureInfo.InvariantCulture, "{0}", parameter.Value);

                    if (String.IsNullOrEmpty(replacementValue))
                        replacementValue = "null";

                    // String values are quoted even when empty, so "" becomes '' rather than null.
                    if (parameter.Value?.GetType() == typeof(string))
                    {
                        replacementValue = string.Format(CultureInfo.InvariantCulture, "'{0}'", parameter.Value ?? "null");
                    }

                    retValue = retValue.Remove(index) + replacementValue + retValue.Substring(index + 1);
                    position = index + replacementValue.Length;
                }
            }

            return retValue;
        }
    }
}
