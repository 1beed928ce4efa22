/*
 * Tests check filtering by FilterParam collections, ordering and paging, the XML and XferObject
 * round trips including one through DataContractSerializer, and the split of data store error text
 * into a code and a description. Fruit builds four items afresh for each use, and One wraps a
 * single filter parameter in a collection. The expected strings follow Fruit's order unless an
 * ordering is given.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Xunit;

namespace Infra.Tests
{
    [Serializable]
    public class TestItem
    {
        public string Name { get; set; }
        public int Qty { get; set; }
    }

    public class UtilityTests
    {
        /// <summary>
        /// banana and grape both have Qty 2, so the expected order of the tied rows shows how the
        /// ties are broken.
        /// </summary>
        private static EntityCollection<TestItem> Fruit()
        {
            return new EntityCollection<TestItem>
            {
                new TestItem { Name = "apple", Qty = 1 },
                new TestItem { Name = "banana", Qty = 2 },
                new TestItem { Name = "pineapple", Qty = 3 },
                new TestItem { Name = "grape", Qty = 2 },
            };
        }

        private static FilterParamCollection One(FilterOperatorOption op, string key, string value, FilterDataType type)
        {
            return new FilterParamCollection { new FilterParam { FilterOperator = op, FilterKey = key, FilterValue = value, FilterDataType = type } };
        }

        private static string Names(EntityCollection<TestItem> items)
        {
            return string.Join(",", items.Select(i => i.Name));
        }

        /// <summary>
        /// Contains "APP" matches apple and pineapple, and IsEqualTo "Banana" matches banana, so
        /// these comparisons ignore case. Qty = 2 with "Name desc" puts grape before banana.
        /// IsContainedNotIn takes a comma list and drops apple and grape.
        /// </summary>
        [Theory]
        [InlineData(FilterOperatorOption.Contains, "Name", "APP", FilterDataType.VarChar, null, "apple,pineapple")]
        [InlineData(FilterOperatorOption.StartsWith, "Name", "Pi", FilterDataType.VarChar, null, "pineapple")]
        [InlineData(FilterOperatorOption.IsEqualTo, "Name", "Banana", FilterDataType.None, null, "banana")]
        [InlineData(FilterOperatorOption.IsEqualTo, "Qty", "2", FilterDataType.Number, "Name desc", "grape,banana")]
        [InlineData(FilterOperatorOption.IsContainedNotIn, "Name", "Apple,grape", FilterDataType.VarChar, null, "banana,pineapple")]
        public void FilterAppliesTheFilterParams(FilterOperatorOption op, string key, string value, FilterDataType type, string orderBy, string expected)
        {
            Assert.Equal(expected, Names(Fruit().Filter(One(op, key, value, type), orderBy)));
        }

        /// <summary>
        /// An unknown key, and a key or value carrying extra expression text, must each throw
        /// rather than widen the filter.
        /// </summary>
        [Theory]
        [InlineData("Colour", "x", FilterDataType.VarChar)]
        [InlineData("Name) || (1=1", "x", FilterDataType.VarChar)]
        [InlineData("Qty", "2 || 1=1", FilterDataType.Number)]
        public void FilterRejectsABadKeyOrValue(string key, string value, FilterDataType type)
        {
            Assert.Throws<BaseException>(() => Fruit().Filter(One(FilterOperatorOption.IsEqualTo, key, value, type)));
        }

        [Fact]
        public void OrderByThenTopNGivesAPage()
        {
            // Ordered by "Qty, Name", the rows are apple(1), banana(2), grape(2), pineapple(3);
            // TopN(1, 2) skips one row and takes two, giving banana and grape.
            Assert.Equal("banana,grape", Names(Fruit().OrderBy("Qty, Name").TopN(1, 2)));
            // By Qty descending, then Name: pineapple, banana, grape, apple; TopN(0, 2) keeps the
            // first two.
            Assert.Equal("pineapple,banana", Names(Fruit().OrderBy("Qty desc, Name").TopN(0, 2)));
        }

        [Fact]
        public void XmlAndZippedTransferRoundTrip()
        {
            string xml = Fruit().ToXML();
            // ToXML on a string reads the XML back into the given type, keeping the order and the
            // values.
            Assert.Equal("apple,banana,pineapple,grape", Names(xml.ToXML<EntityCollection<TestItem>>()));
            Assert.Equal(3, xml.ToXML<EntityCollection<TestItem>>()[2].Qty);

            XferObject xfer = new XferObject { Data = Fruit() };
            // Reading Data back must give the same collection that was assigned.
            EntityCollection<TestItem> back = (EntityCollection<TestItem>)xfer.Data;
            Assert.Equal("apple,banana,pineapple,grape", Names(back));
            Assert.Equal(2, back[3].Qty);
            Assert.False(xfer.HasErrors);
            // Unzip passes a null input through as null.
            Assert.Null(DataZipper.Unzip(null));

            // Across a service call: the zipped data and the errors travel, the data comes back unzipped.
            xfer.Errors = new[] { new ErrorInfo { ErrorCode = 7, ErrorDescription = "late" } };
            var serializer = new DataContractSerializer(typeof(XferObject));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, xfer);
            // The stream must be rewound before ReadObject, or reading would start at the end of
            // the stream.
            stream.Position = 0;
            XferObject received = (XferObject)serializer.ReadObject(stream);
            Assert.Equal("apple,banana,pineapple,grape", Names((EntityCollection<TestItem>)received.Data));
            Assert.Equal("late", received.Errors.Single().ErrorDescription);
        }

        /// <summary>
        /// Only the first line of the raw text counts. The number after "ORA-" becomes the code,
        /// and everything after the first colon, including its leading space and any later colons,
        /// becomes the description. The formatted message joins the two with "@". Text without that
        /// prefix keeps the whole text and gets the code "Unknown Error".
        /// </summary>
        [Theory]
        [InlineData("ORA-20001: Record locked\nORA-06512: at line 3", "20001@ Record locked", "20001", " Record locked")]
        [InlineData("connection refused", "connection refused", "Unknown Error", "connection refused")]
        [InlineData("ORA-20002: Order 12: locked by Ann", "20002@ Order 12: locked by Ann", "20002", " Order 12: locked by Ann")]
        public void DataStoreMessagesSplitIntoCodeAndDescription(string raw, string message, string code, string desc)
        {
            Assert.Equal(message, ExceptionManager.FormateDataStoreExceptionMsg(raw));
            DataStoreException ex = new DataStoreException(new Exception(raw));
            Assert.Equal(code, ex.ErrorCode);
            Assert.Equal(desc, ex.ErrorDesc);
        }
    }
}
