/*
 * Fixed category names for log entries; the private constructor keeps the class from being
 * instantiated.
 */
namespace Infra.Helper.Log
{
    public sealed class LogCategory
    {
        private LogCategory() { }

        public static readonly string Error = "ErrorCategory";
        public static readonly string Warning = "Warningcategory";
        public static readonly string Information = "InformationCategory";
    }
}
