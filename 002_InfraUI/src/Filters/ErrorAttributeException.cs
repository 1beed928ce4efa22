/*
 * Exception thrown by ErrorAttribute when no validator can be used; it carries the attribute and
 * the validation context that were being processed.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Infra.Helper.Error;

namespace Infra.UI.Filters
{
    // Custom Exception Class for ErrorAttribute
    public class ErrorAttributeException : BaseException
    {
        public ErrorAttributeException()
        { ;}

        public ErrorAttributeException(string message)
            : base(message)
        { ;}

        public ErrorAttribute ErrorAttribute { get; set; }

        public ValidationContext ValidationContext { get; set; }
    }
}
