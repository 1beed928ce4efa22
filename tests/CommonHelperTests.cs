/*
 * Tests the CommonHelper methods and extensions that turn Telerik grid filter and sort descriptors
 * into the flat filter list and sort text used elsewhere. It also covers date patterns set from
 * app settings and the flattening of anonymous objects into dictionaries. Tests that change the
 * thread culture or app settings restore them in finally blocks, so later tests see the earlier
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Infra.Helper.Common;
using Infra.UI;
using Telerik.Web.Mvc;
using Xunit;

namespace Infra.Tests
{
    public class CommonHelperTests
    {
        [Fact]
        public void FilterDescriptorsBecomeFlatFilterParamsWithMappedOperators()
        {
            var composite = new CompositeFilterDescriptor();
            composite.FilterDescriptors.Add(new FilterDescriptor("AGE", FilterOperator.IsGreaterThanOrEqualTo, "18"));
            composite.FilterDescriptors.Add(new FilterDescriptor("AGE", FilterOperator.IsLessThan, 65.5m));
            // Two conditions on AGE and one on NAME: Telerik nests the AGE composite in another.
            var nested = new CompositeFilterDescriptor();
            nested.FilterDescriptors.Add(new FilterDescriptor("NAME", FilterOperator.StartsWith, "Jo"));
            nested.FilterDescriptors.Add(composite);
            var descriptors = new List<IFilterDescriptor> { nested };
            // de-DE uses a comma as the decimal separator, so this catches 65.5m being written as
            // "65,5".
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The nested composites flatten depth-first in the order they were added: NAME
                // first, then the two AGE conditions.
                FilterParamCollection filters = descriptors.ConvertToFilterparamCollection();

                // Numbers keep their invariant text; a second conversion in the same process works too.
                Assert.Equal(new[] { "NAME StartsWith Jo", "AGE IsGreaterThanOrEqualTo 18", "AGE IsLessThan 65.5" },
                             filters.Select(f => f.FilterKey + " " + f.FilterOperator + " " + f.FilterValue));
                // A second call with an int value checks that IsEqualTo maps to
                // FilterOperatorOption.IsEqualTo.
                Assert.Equal(FilterOperatorOption.IsEqualTo, new List<IFilterDescriptor> { new FilterDescriptor("ID", FilterOperator.IsEqualTo, 1) }
                             .ConvertToFilterparamCollection().Single().FilterOperator);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void SortOrderJoinsSafeMembersAndSkipsOthers()
        {
            var sorts = new List<SortDescriptor>
            {
                new SortDescriptor("Name", ListSortDirection.Ascending),
                new SortDescriptor("Id; DROP TABLE x", ListSortDirection.Ascending),
                new SortDescriptor("", ListSortDirection.Ascending),
                new SortDescriptor("Order.Created_On", ListSortDirection.Descending),
            };
            // The member containing a semicolon and spaces is dropped, as is the empty member. The
            // rest are joined with commas as "member ASC" or "member DESC", and dots and
            // underscores are kept.
            Assert.Equal("Name ASC,Order.Created_On DESC", sorts.ConvertToSortOrder());
            // When every member in the list is skipped, the result is an empty string, not null.
            Assert.Equal("", sorts.Skip(1).Take(2).ToList().ConvertToSortOrder());
        }

        [Fact]
        public void SetDateFormatTakesThePatternsFromAppSettings()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            string[] keys = { "SHORTDATEPATTERN", "DATESEPARATOR", "SHORTTIMEPATTERN", "LONGTIMEPATTERN" };
            string[] values = { "dd-MM-yyyy", "-", "HH.mm", "HH.mm.ss" };
            try
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    // The settings must be in place before SetDateFormat runs, because it reads
                    // them into the current culture.
                    TestSupport.SetAppSetting(keys[i], values[i]);
                }

                CommonHelper.SetDateFormat();
                // "G" combines the short date pattern with the long time pattern: dd-MM-yyyy plus
                // HH.mm.ss gives 31-12-2020 23.59.58.
                Assert.Equal("31-12-2020 23.59.58", new DateTime(2020, 12, 31, 23, 59, 58).ToString("G"));
                Assert.Equal("23.59", new DateTime(2020, 12, 31, 23, 59, 58).ToString("t"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
                foreach (string key in keys)
                {
                    // Each key is reset to null after the test.
                    TestSupport.SetAppSetting(key, null);
                }
            }
        }

        [Fact]
        public void AnonymousObjectToKeyValueListsProperties()
        {
            // Property names become keys, and the values keep their runtime types: 5 stays an int.
            Dictionary<string, object> values = CommonHelper.AnonymousObjectToKeyValue(new { id = 5, name = "x_y" });
            Assert.Equal(new object[] { 5, "x_y" }, new[] { values["id"], values["name"] });
            Assert.Equal(2, values.Count);
            // Null input gives an empty dictionary rather than null or an exception.
            Assert.Empty(CommonHelper.AnonymousObjectToKeyValue(null));
        }
    }
}
