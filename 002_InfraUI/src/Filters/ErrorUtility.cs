using System;
using System.Collections.Generic;
using System.Linq;

using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.UI.Filters
{
    /// <summary>
    /// Utility for infra error processing & client side error processing. Primarily helps translate cachecore enumerations
    /// to error enumerations
    /// </summary>
    public static class ErrorUtility
    {

        /// <summary>
        /// Converts a CacheCore style enumeration (which is duplicate of this one in name, but cannot be cast across namespacing) to the Error Enumeration
        /// </summary>
        /// <param name="existence">Existence to convert to Error Equivalent</param>
        /// <returns>A new Existence Object mapping the passed CacheCore style enum</returns>
        public static Existence ConvertToInfraExistence(Jalnoro.Lib.LibCacheCommon.Enums.Existence existence)
        {
            if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Cancelled)
                return Existence.Cancelled;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Deleted)
                return Existence.Deleted;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Expired)
                return Existence.Expired;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Inactive)
                return Existence.Inactive;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.No)
                return Existence.No;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Notvalid)
                return Existence.NotEffective;
            else if (existence == Jalnoro.Lib.LibCacheCommon.Enums.Existence.Yes)
                return Existence.Yes;

            // defualt to this for cachecore errors / party errors
            return Existence.No;
        }
        /// <summary>
        /// Update message to take advantage of suppport build into the InfraLib error classes to pass up information to the UI
        /// which describes the non-existence state of the object
        /// </summary>
        /// <param name="message">existing error message.</param>
        /// <param name="exists">existence property</param>
        /// <returns>Updated replacement for the message with support for List<string>.</returns>
        public static string UpdateMessageForExistence(string message, Existence exists)
        {
            if (message != null && message.Contains("$"))
            {
                IExistenceDescriber describer = null;
                try
                {
                    describer = DIContainer.ResolveObject<IExistenceDescriber>();
                }
                catch
                {
                    describer = null;
                }
                if (describer == null)
                    describer = new ExistenceDescriber();

                message = StringHelper.ReplaceFirstOccurance(message, "$", describer.DescribeExistence(exists));
            }

            return message;
        }



    }
}
