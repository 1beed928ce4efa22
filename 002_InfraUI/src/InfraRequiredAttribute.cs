/*
 * A required-field check whose error text is read from MessageManager when MessageId is set,
 * replacing ErrorMessage.
 */
using System.ComponentModel.DataAnnotations;
using Infra.Helper.Message;

namespace Infra.UI
{
    public class InfraRequiredAttribute : RequiredAttribute
    {
        public int MessageId
        {
            get { return 0; }
            set
            {
                this.ErrorMessage = MessageManager.ReadMessageDesc(value);
            }
        }
    }
}
