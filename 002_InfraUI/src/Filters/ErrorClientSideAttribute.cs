/*
 * Gives client-side validation attributes the same error settings as ErrorAttribute. The
 * constructor passes the validation type to ClientSideAttribute as Key, and every property below
 * carries a ClientAttributeName mark. SetupValidationRule therefore sends groupname, errorid,
 * substa to substc, extrainfo, validatorkey and checkcase as parameters of the single client rule.
 * Substitute values of @DisplayName are replaced with the field's display name during rule setup,
 * and CaseSensitive reaches the client as lowercase true or false. Being abstract, it is used only
 * through subclasses.
 */
namespace Infra.UI.Filters
{
    /// <summary>
    /// Custom ClientSideAttribute with Error parameter.
    /// </summary>
    public abstract class ErrorClientSideAttribute : ClientSideAttribute
    {
        /// <summary>
        /// Constructor: 
        /// Error-specified ClientSideAttribute 
        /// to structure and work with both server-side 
        /// and client-side validations
        /// </summary>
        /// <param name="errorid">int</param>
        /// <param name="validationtype">string</param>
        public ErrorClientSideAttribute(int errorid, string validationtype)
            : base(validationtype)
        {
            // Only ErrorId is set here; the other settings keep their defaults unless they are
            // given as named arguments on the attribute.
            ErrorId = errorid;
        }

        /// <summary>
        /// Group name controls which group 
        /// error attribute message will fall under
        /// </summary>
        [ClientAttributeName("groupname")]
        public string GroupName { get; set; }

        /// <summary>
        /// Error ID: 
        /// This property is used for turning errorID
        /// into an error message
        /// </summary>
        [ClientAttributeName("errorid")]
        public int ErrorId { get; set; }

        /// <summary>
        /// Substitute variable A used for replacing
        /// the substitute keyword in the error message.
        /// </summary>
        [ClientAttributeName("substa")]
        public string SubstituteA { get; set; }

        /// <summary>
        /// Substitute variable B used for replacing
        /// the substitute keyword in the error message.
        /// </summary>
        [ClientAttributeName("substb")]
        public string SubstituteB { get; set; }

        /// <summary>
        /// Substitute variable C used for replacing
        /// the substitute keyword in the error message.
        /// </summary>
        [ClientAttributeName("substc")]
        public string SubstituteC { get; set; }

        /// <summary>
        /// Extra Info: 
        /// Extra information passed to the client.
        /// </summary>
        [ClientAttributeName("extrainfo")]
        public string ExtraInfo { get; set; }

        /// <summary>
        /// ValidatorKey: 
        /// This identifies what kind of error validation
        /// is rendered to the client.
        /// </summary>
        [ClientAttributeName("validatorkey")]
        public virtual string ValidatorKey { get; set; }

        /// <summary>
        /// CaseSensitive: 
        /// Used for determining whether case-sensitive 
        /// check should be made. 
        /// Properties values are strictly compared as EQUAL.
        /// </summary>
        [ClientAttributeName("checkcase")]
        public bool CaseSensitive { get; set; }
    }
}
