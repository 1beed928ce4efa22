/*
 * Checks how the Infra validation attributes turn model properties into error messages. Each test
 * first builds a fresh Unity container through Container, which the attributes then use to find
 * their named validators, reference checkers and message provider. Validate runs the
 * DataAnnotations validator over a model and collects the message strings in property order, and
 * the tests compare those strings exactly. Other tests run MVC model binding, client-side HTML
 * rendering and the ErrorUtility existence helpers against the same registrations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Infra.Helper.Common;
using Infra.Helper.Message;
using Infra.UI;
using Infra.UI.Filters;
using Infra.UI.Filters.Standard;
using Infra.UI.Filters.Standard.ClientSide;
using Infra.UI.Filters.Validators;
using System.Web.Mvc.Html;
using Microsoft.Practices.Unity;
using Xunit;
using JalnoroExistence = Jalnoro.Lib.LibCacheCommon.Enums.Existence;

namespace Infra.Tests
{
    public class ErrorAttributeTests
    {
        /// <summary>
        /// Builds "E" + id + ": " + A + "/" + B and ignores C, so expected strings show which
        /// substitutes were resolved: id 100 with A "Full name" and B "C-9" gives "E100: Full
        /// name/C-9".
        /// </summary>
        private class Messages : IErrorMessageProvider
        {
            public string ConstructMessage(int errorId, string substituteA, string substituteB, string substituteC)
            {
                return "E" + errorId + ": " + substituteA + "/" + substituteB;
            }
        }

        /// <summary>
        /// Leaves a "$" marker after substitute A, so the reference tests can see what text
        /// replaces it: "Country $" becomes "Country Value is expired".
        /// </summary>
        private class DollarMessages : IErrorMessageProvider
        {
            public string ConstructMessage(int errorId, string substituteA, string substituteB, string substituteC)
            {
                return substituteA + " $";
            }
        }

        /// <summary>
        /// Gives three outcomes: "JP" is Yes, "XX" is Expired and any other value is No.
        /// </summary>
        private class Countries : IReferenceChecker
        {
            public Existence Exists(object value, DateTime? date = null)
            {
                return value.Equals("JP") ? Existence.Yes : value.Equals("XX") ? Existence.Expired : Existence.No;
            }
        }

        /// <summary>
        /// Accepts only "FR". Its list and Countries' list share no value, which Shipment relies
        /// on.
        /// </summary>
        private class Europe : IReferenceChecker
        {
            public Existence Exists(object value, DateTime? date = null)
            {
                return value.Equals("FR") ? Existence.Yes : Existence.No;
            }
        }

        /// <summary>
        /// Two reference filters sit on one property, so every value fails at least one of them: JP
        /// fails Europe, and FR fails Countries.
        /// </summary>
        private class Shipment
        {
            [ReferenceFilter(200, "Countries")]
            [ReferenceFilter(201, "Europe")]
            public string Country { get; set; }
        }

        /// <summary>
        /// Registered halfway through a test to replace the default wording, which turns No into
        /// "is No".
        /// </summary>
        private class Describer : IExistenceDescriber
        {
            public string DescribeExistence(Existence existence)
            {
                return "is " + existence;
            }
        }

        /// <summary>
        /// Only ReadMessageDesc is expected to be called, and it returns "M" + id, so MessageId 7
        /// renders as "M7". The other members throw NotSupportedException, so any call to them
        /// fails the test loudly.
        /// </summary>
        private class AppMessages : IMessage
        {
            public string ReadMessageDesc(int MsgId) { return "M" + MsgId; }

            public AppMessage ReadMessage(int MsgId) { throw new NotSupportedException(); }

            public EntityCollection<AppMessage> ReadMessageFromDB() { throw new NotSupportedException(); }
        }

        private class Person
        {
            [Display(Name = "Full name")]
            [RequiredFilter(100, SubstituteA = "@DisplayName", SubstituteB = "#Code")]
            public string Name { get; set; }

            public string Code { get; set; }

            [RequiredFilter(101, "contact")]
            public string Phone { get; set; }

            [RequiredFilter(102, "contact")]
            public string Email { get; set; }

            [ReferenceFilter(200, "Countries", SubstituteA = "@DisplayName")]
            public string Country { get; set; }
        }

        /// <summary>
        /// The blank key and the unregistered key are both expected to throw at validation time
        /// rather than report a message.
        /// </summary>
        private class BadKey
        {
            [Error(1, "")]
            public string Blank { get; set; }
        }

        private class UnknownKey
        {
            [Error(1, "NoSuchValidator")]
            public string Unknown { get; set; }
        }

        /// <summary>
        /// Mixes server attributes that take message ids from IMessage with client-side attributes
        /// whose settings end up as data-val-* attributes on the rendered input.
        /// </summary>
        private class Contact
        {
            [Display(Name = "Your name")]
            [InfraRequired(MessageId = 7)]
            [RequiredClientSide(300, GroupName = "g", SubstituteA = "@DisplayName", CaseSensitive = true)]
            public string Name { get; set; }

            [InfraEmail(MessageId = 8)]
            [ReferenceClientSide(301, CollectionName = "Mails", PropertyNameInCollection = "Id", SubstituteA = "@DisplayName")]
            [ReadOnlyClientSide(true)]
            public string Mail { get; set; }
        }

        /// <summary>
        /// The names "Required", "Reference", "Countries" and "Europe" must match the keys the
        /// attributes use, or resolution fails. The message provider is registered as an instance
        /// so that each test picks its own format. The container is returned so that a test can add
        /// registrations later.
        /// </summary>
        private static UnityContainer Container(IErrorMessageProvider messages)
        {
            UnityContainer container = TestSupport.NewContainer();
            container.RegisterType<Infra.UI.Filters.Validators.IErrorValidator, RequiredValidator>("Required");
            container.RegisterType<Infra.UI.Filters.Validators.IErrorValidator, ReferenceValidator>("Reference");
            container.RegisterType<IReferenceChecker, Countries>("Countries");
            container.RegisterType<IReferenceChecker, Europe>("Europe");
            container.RegisterInstance(messages);
            container.RegisterType<IMessage, AppMessages>();
            return container;
        }

        private static List<string> Validate(object model)
        {
            var results = new List<ValidationResult>();
            // The last argument is true so that every validation attribute runs. With false,
            // DataAnnotations checks only RequiredAttribute.
            Validator.TryValidateObject(model, new ValidationContext(model, null, null), results, true);
            return results.Select(r => r.ErrorMessage).ToList();
        }

        [Fact]
        public void RequiredFilterFailsEmptyValueWithProviderMessageAndSubstitutes()
        {
            Container(new Messages());
            // Phone is filled so that the contact group passes, and the null Country produces no
            // error. Only Name fails.
            Assert.Equal(new[] { "E100: Full name/C-9" }, Validate(new Person { Code = "C-9", Phone = "555" }));
        }

        [Fact]
        public void RequiredGroupFailsOnlyWhenNoMemberIsFilled()
        {
            Container(new Messages());
            // With both Phone and Email empty, each group member reports its own id with empty
            // substitutes ("E101: /"). Filling only Email clears both messages.
            Assert.Equal(new[] { "E101: /", "E102: /" }, Validate(new Person { Name = "Ann" }));
            Assert.Empty(Validate(new Person { Name = "Ann", Email = "a@b.cc" }));
        }

        [Fact]
        public void ReferenceFilterReportsTheCheckersExistenceThroughTheDescriber()
        {
            UnityContainer container = Container(new DollarMessages());
            // JP is Yes, so there is no error. XX is Expired, and the default wording replaces
            // "$". Substitute A is "Country" because Country has no Display name.
            Assert.Empty(Validate(new Person { Name = "Ann", Phone = "1", Country = "JP" }));
            Assert.Equal(new[] { "Country Value is expired" }, Validate(new Person { Name = "Ann", Phone = "1", Country = "XX" }));
            container.RegisterType<IExistenceDescriber, Describer>();
            Assert.Equal(new[] { "Country is No" }, Validate(new Person { Name = "Ann", Phone = "1", Country = "FR" }));
        }

        [Fact]
        public void ModelBindingChecksEveryReferenceFilterOfAProperty()
        {
            Container(new DollarMessages());
            // Binds a Shipment from a single form value and returns the number of ModelState
            // errors on Country. The binder must run both filters for each case to give 1.
            Func<string, int> errors = country =>
            {
                var binding = new ModelBindingContext
                {
                    ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(Shipment)),
                    ValueProvider = new NameValueCollectionValueProvider(new System.Collections.Specialized.NameValueCollection { { "Country", country } }, null),
                };
                new DefaultModelBinder().BindModel(new ControllerContext(), binding);
                return binding.ModelState["Country"].Errors.Count;
            };
            // JP is only in the first list and FR only in the second: each fails the other one.
            Assert.Equal(1, errors("JP"));
            Assert.Equal(1, errors("FR"));
        }

        [Fact]
        public void BlankOrUnknownValidatorKeyThrowsErrorAttributeException()
        {
            Container(new Messages());
            // Both models throw while validating instead of adding results.
            Assert.Throws<ErrorAttributeException>(() => Validate(new BadKey()));
            Assert.Throws<ErrorAttributeException>(() => Validate(new UnknownKey()));
        }

        [Fact]
        public void ErrorUtilityConvertsCacheExistenceAndDescribesIt()
        {
            TestSupport.NewContainer();
            // Notvalid maps to the differently named NotEffective. The other values checked here
            // keep their names.
            Assert.Equal(Existence.NotEffective, ErrorUtility.ConvertToInfraExistence(JalnoroExistence.Notvalid));
            Assert.Equal(Existence.Cancelled, ErrorUtility.ConvertToInfraExistence(JalnoroExistence.Cancelled));
            Assert.Equal(Existence.Yes, ErrorUtility.ConvertToInfraExistence(JalnoroExistence.Yes));
            // Only the first "$" is replaced; the "($)" after it stays. A message with no marker
            // comes back unchanged.
            Assert.Equal("Code: Value is deleted ($)", ErrorUtility.UpdateMessageForExistence("Code: $ ($)", Existence.Deleted));
            Assert.Equal("no marker", ErrorUtility.UpdateMessageForExistence("no marker", Existence.No));
        }

        [Fact]
        public void ClientAttributesAndInfraAttributesRenderTheirRulesAndMessages()
        {
            Container(new Messages());
            var writer = new StringWriter();
            HtmlHelper<Contact> html = ViewSupport.NewHtmlHelper(writer, new Contact());
            HttpContext.Current = null; // Mono reads config sections (MemoryCache's) badly with it, unhosted
            // Both flags must be on before TextBoxFor emits the data-val-* attributes checked
            // below.
            html.ViewContext.ClientValidationEnabled = true;
            html.ViewContext.UnobtrusiveJavaScriptEnabled = true;

            string name = html.TextBoxFor(m => m.Name).ToHtmlString();
            // errorid, groupname and checkcase come from the attribute's own settings. substa is
            // resolved from the Display name. validatorkey is empty because none was set.
            Assert.Contains("data-val-reqcheck-errorid=\"300\"", name);
            Assert.Contains("data-val-reqcheck-groupname=\"g\"", name);
            Assert.Contains("data-val-reqcheck-substa=\"Your name\"", name);
            Assert.Contains("data-val-reqcheck-checkcase=\"true\"", name);
            Assert.Contains("data-val-reqcheck-validatorkey=\"\"", name);

            string mail = html.TextBoxFor(m => m.Mail).ToHtmlString();
            // The client message for InfraEmail is read through AppMessages (id 8 gives "M8").
            // cpindex is -1 because it was not set. substa falls back to the property name, since
            // Mail has no Display name.
            Assert.Contains("data-val-email=\"M8\"", mail);
            Assert.Contains("data-val-refcheck-cname=\"Mails\"", mail);
            Assert.Contains("data-val-refcheck-cpname=\"Id\"", mail);
            Assert.Contains("data-val-refcheck-cpindex=\"-1\"", mail);
            Assert.Contains("data-val-refcheck-substa=\"Mail\"", mail);
            Assert.Contains("data-val-readonly-readonly=\"true\"", mail);

            // On the server, a missing Name gives M7 and a domain with no dot gives M8. A plus
            // sign, several dots and a long top-level domain all pass.
            Assert.Equal(new[] { "M7" }, Validate(new Contact { Mail = "ann@example.com" }));
            Assert.Equal(new[] { "M8" }, Validate(new Contact { Name = "Ann", Mail = "ann@example" }));
            Assert.Empty(Validate(new Contact { Name = "Ann", Mail = "ann.lee+x@mail.example.org" }));
            Assert.Empty(Validate(new Contact { Name = "Ann", Mail = "ann@example.museum" }));
        }
    }
}
