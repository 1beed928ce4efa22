/*
 * Validates an object of type T, either in full or by one named rule.
 */
using Infra.Helper.Business;

namespace Infra.Helper.Behavior
{
    public interface IBusinessValidator<T>
    {
        ValidationResultRows Validate(T objBO);
        ValidationResultRows Validate(T objBO, string strRule);
    }   

}
