/*
 * Tests run ValidationManager over ValidPerson with rules read from an XML file that an app
 * setting keyed by the type name points to. The constructor sets those settings before each test.
 * Each failed rule gives a row whose message is the property name and an error code joined by
 * "::". A named rule set, "Strict", adds a check that the default set lacks. A missing file and a
 * missing setting fail with different exception types.
 */
using System.Linq;
using Infra.Helper.Business;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Xunit;

namespace Infra.Tests
{
    public class ValidPerson
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Nickname { get; set; }
    }

    public class NoFilePerson
    {
    }

    public class ValidationTests
    {
        /// <summary>
        /// The leading separator is needed because the path is appended directly to the base
        /// directory.
        /// </summary>
        public ValidationTests()
        {
            // the path is appended to the base directory, which under Mono has no trailing separator
            TestSupport.SetAppSetting("ValidPerson", "/Data/Validation.xml,Default");
            TestSupport.SetAppSetting("NoFilePerson", "/Data/Missing.xml,Default");
        }

        [Fact]
        public void ValidateGivesARowPerFailedRule()
        {
            // Name is missing and Nickname "x" fails a rule, while the missing Email fails nothing
            // under the default set.
            ValidationResultRows rows = ValidationManager.Validate(new ValidPerson { Nickname = "x" });
            Assert.Equal(2, rows.Count);
            // The rows are cast to use LINQ, and the keys are sorted because the test does not
            // rely on row order.
            Assert.Equal(new[] { "Name", "Nickname" }, ((EntityCollection<ValidationResultRow>)rows).Select(r => r.Key).OrderBy(k => k));
            Assert.False(rows.IsValid);
            Assert.Equal("Name::E001", rows.FindResult("Name").Message);
            Assert.Equal("Nickname::E003", rows.FindResult("Nickname").Message);

            Assert.True(ValidationManager.Validate(new ValidPerson { Name = "Ann" }).IsValid);
            // The "Strict" set also requires Email, so this row is the only failure.
            rows = ValidationManager.Validate(new ValidPerson { Name = "Ann" }, "Strict");
            Assert.Equal(1, rows.Count);
            Assert.Equal("Email::E002", rows.FindResult("Email").Message);
        }

        [Fact]
        public void ValidateFailsWithoutFileOrSetting()
        {
            // A setting that names a missing file throws BLException, and a type with no setting
            // at all, here ValidationTests itself, throws BaseException.
            Assert.Throws<BLException>(() => ValidationManager.Validate(new NoFilePerson()));
            Assert.Throws<BaseException>(() => ValidationManager.Validate(new ValidationTests()));
        }
    }
}
