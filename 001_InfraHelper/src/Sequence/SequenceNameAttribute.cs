/*
 * Attribute naming the sequence for one property.
 */
using System;

namespace Infra.Helper.Sequence
{
    /// <summary>
    /// SequenceNameAttribute
    /// </summary>

    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class SequenceNameAttribute : System.Attribute
    {
        public SequenceNameAttribute(string sequenceName)
        {
            // Rejects null, empty and blank names such as "  ". The check runs when reflection
            // builds the attribute, but the public Name setter bypasses it.
            if (string.IsNullOrWhiteSpace(sequenceName))
            {
                throw new Exception("SequenceName cannot be null or whitespace");
            }

            this.Name = sequenceName;
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
    }
}
