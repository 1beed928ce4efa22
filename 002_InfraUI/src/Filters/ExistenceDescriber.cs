/*
 * Turns an Existence value into a short English phrase for use in validation messages.
 */
namespace Infra.UI.Filters
{
    public class ExistenceDescriber : IExistenceDescriber
    {
        /// <summary>
        /// Each check returns at once, so the order of the checks does not change the result.
        /// </summary>
        string IExistenceDescriber.DescribeExistence(Existence existence)
        {
            if (existence == Existence.Cancelled)
            {
                return "Value is cancelled";
            }
            if (existence == Existence.Deleted)
            {
                return "Value is deleted";
            }
            if (existence == Existence.Expired)
            {
                return "Value is expired";
            }
            if (existence == Existence.Inactive)
            {
                return "Value is inactive";
            }
            if (existence == Existence.No)
            {
                return "Value does not exist in master reference";
            }
            if (existence == Existence.NotEffective)
            {
                return "Value is not effective yet";
            }
            // Reached for Existence.Yes and for any value not listed above, so callers always get
            // a string, never null.
            return "";
        }
    }
}
