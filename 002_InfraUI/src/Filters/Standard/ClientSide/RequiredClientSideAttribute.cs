using System;
using System.ComponentModel.DataAnnotations;

namespace Infra.UI.Filters.Standard.ClientSide
{
    /// <summary>
    /// Client Side Attribute used most commonly with Required Props
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RequiredClientSideAttribute : ErrorClientSideAttribute
    {
        /// <summary>
        /// Attribute to use client-side required validation
        /// </summary>
        /// <param name="errorid">error id</param>
        public RequiredClientSideAttribute(int errorid) : base(errorid, "reqcheck")
        {

        }



    }
}
