/*
 * Checks the HTML that the autocomplete, multi-select and LOV helper extensions render by parsing
 * each result as XML and reading its attributes. Each test gets a fresh HtmlHelper from Html().
 * CountrySearch, CountryColumns and ActiveOnly supply the search object, the column mapping string
 * and the prefilter query that the helpers write into the markup. The tests pin attribute values
 * exactly, so a change to attribute names, mapping order or text formatting makes them fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Infra.UI;
using Jalnoro.Lib.LibCacheCommon;
using Jalnoro.Lib.LibCacheCommon.Interfaces;
using Xunit;

namespace Infra.Tests
{
    public class AutoCompleteLovTests
    {
        /// <summary>
        /// Search type whose extra Region property is expected inside the serialized,
        /// base64-encoded lvCacheSearch attribute.
        /// </summary>
        private class CountrySearch : BaseCacheSearch
        {
            public string Region { get; set; }
        }

        private class CountryColumns : ICacheHelper
        {
            /// <summary>
            /// Entries are separated by ';' and each has three ':'-separated parts. The asserts
            /// show the first part becomes the data key in lvMapping, the second the header text,
            /// and the third the target element id in lvMappingJson. A middle part of "null" gives
            /// a header showing the key, and that header is hidden.
            /// </summary>
            public string GetAutoCompleteColumns() { return "CODE:Code:txtCode;NAME:Name:txtName;ID:null:hidId"; }

            /// <summary>
            /// The lvDistinct="True" assertions in both the grid test and the LOV button test rely
            /// on this returning true.
            /// </summary>
            public bool ShowDistinctValuesOnly { get { return true; } }
        }

        private class ActiveOnly : ICacheQueryBuilder
        {
            /// <summary>
            /// Echoes the QueryType it is given, so the rendered prefilter "STATUS=Structured"
            /// shows which value the helper passes in.
            /// </summary>
            public string GetQuery(QueryType queryType) { return "STATUS=" + queryType; }
        }

        /// <summary>
        /// Shared and never changed by the tests. TableKey becomes lvCacheName, and Region is
        /// carried inside lvCacheSearch.
        /// </summary>
        private static readonly CountrySearch Search = new CountrySearch { TableKey = "COUNTRY", Region = "EU" };

        /// <summary>
        /// Each call builds a new helper over its own StringWriter, so no rendered output carries
        /// over between helper calls.
        /// </summary>
        private static HtmlHelper<object> Html()
        {
            HtmlHelper<object> html = ViewSupport.NewHtmlHelper<object>(new StringWriter());
            // Outside a web host, Mono's System.Web cannot read config sections (as the stand-in's
            // JavaScriptSerializer does) while an HttpContext is current; the helpers use only the
            // ViewContext's.
            HttpContext.Current = null;
            return html;
        }

        /// <summary>
        /// The explicit string conversion of a missing XAttribute yields null, which the
        /// Assert.Null checks use to prove an attribute was not rendered.
        /// </summary>
        private static string Attr(XElement element, string name)
        {
            return (string)element.Attribute(name);
        }

        [Fact]
        public void AutoCompleteRendersHiddenDivAroundPagedGridWithColumnMapping()
        {
            // XElement.Parse needs well-formed XML, so this also checks that the helper emits one
            // root element with properly quoted attributes.
            XElement div = XElement.Parse(Html().AutoCompleteHelper("acCountry", "txtCountry", 2, Search, new CountryColumns(),
                                                                    new ActiveOnly(), "400px", 5, "pre", "post").ToHtmlString());

            Assert.Equal("acCountry", Attr(div, "id"));
            // The width argument "400px" is inserted verbatim, and the div starts hidden with a
            // high z-index.
            Assert.Equal("position:absolute;z-index: 20000;width:400px;display:none;", Attr(div, "style"));
            XElement grid = div.Element("table");
            Assert.Equal("acCountryGrid", Attr(grid, "id"));
            Assert.Equal("CODE,NAME,ID", Attr(grid, "lvMapping"));
            // Pairs the third part of each mapping entry with its first, in mapping order and with
            // single quotes: txtCode→CODE, txtName→NAME, hidId→ID.
            Assert.Equal("{'txtCode':'CODE','txtName':'NAME','hidId':'ID'}", Attr(grid, "lvMappingJson"));
            Assert.Equal("COUNTRY", Attr(grid, "lvCacheName"));
            // The search object is serialized to JSON, then to UTF-8 bytes, then to base64.
            // Decoding reverses those steps so the Region property can be found.
            Assert.Contains("\"Region\":\"EU\"", Encoding.UTF8.GetString(Convert.FromBase64String(Attr(grid, "lvCacheSearch"))));
            Assert.Equal("STATUS=Structured", Attr(grid, "lvPreFilter"));
            Assert.Equal("acCountry", Attr(grid, "lvTargetId"));
            Assert.Equal("txtCountry", Attr(grid, "lvSrcId"));
            Assert.Equal("2", Attr(grid, "lvMinChars"));
            Assert.Equal("True", Attr(grid, "lvDistinct"));
            Assert.Equal("False", Attr(grid, "lvMultiSelect"));
            Assert.Equal("pre", Attr(grid, "lvPreSelectJs"));
            // The page size argument 5 lands here. The multi-select grid below uses -1 and
            // scrolling instead.
            Assert.Equal("5", Attr(grid, "data-page-size"));
            Assert.Equal("MOL.Web.LOV.acRowSelect", Attr(grid, "data-onrowselect"));
            Assert.Equal("Table.Columns[0]", Attr(grid, "data-keys"));

            var headers = grid.Descendants("th").ToList();
            // Headers follow the mapping order. The ID entry's "null" header falls back to its key
            // and is hidden, as the next line checks.
            Assert.Equal(new[] { "Code", "Name", "ID" }, headers.Select(h => h.Value));
            Assert.Equal("display:none", Attr(headers[2], "style"));
        }

        [Fact]
        public void MultiSelectGridsLeadWithCheckBoxColumnAndScrollInsteadOfPaging()
        {
            // No prefilter builder is passed here, so lvPreFilter renders empty. The "1,2"
            // argument picks mapping entries 1 (NAME) and 2 (ID) for the checkbox template.
            XElement div = XElement.Parse(Html().AutoCompleteMultiSelectHelper("msCountry", "txtCountry", 1, Search, new CountryColumns(),
                                                                               "1,2", MultiSelectReturnTarget.TextBox).ToHtmlString());
            XElement grid = div.Element("table");
            Assert.Equal("TextBox", Attr(grid, "lvMultiSelectReturnTarget"));
            Assert.Equal("-1", Attr(grid, "lvPageSize"));
            Assert.Equal("true", Attr(grid, "data-scrollable"));
            Assert.Null(Attr(grid, "data-pageable"));
            Assert.Equal("", Attr(grid, "lvPreFilter"));
            // The checkbox column comes ahead of the three mapped columns, which makes four
            // headers in all.
            XElement check = grid.Descendants("th").First();
            Assert.Equal("width:27px", Attr(check, "style"));
            // With "1,2", the checkbox text binds to NAME and its value to ID. The onclick passes
            // the grid id, which is the helper id plus "Grid".
            Assert.Equal("<input onclick='MOL.Web.LOV.msChkCheck(\"msCountryGrid\");' type='checkbox' name='checkedRecords'" +
                         " text=\"<#= NAME #>\" value='<#= ID#>' />", Attr(check, "data-client-template"));
            Assert.Equal(4, grid.Descendants("th").Count());

            // UILovHelper takes the cache search already encoded, as a string. With the
            // multi-select flag "True" it gets load and complete handlers and no row-select
            // handler.
            XElement lov = XElement.Parse(Html().UILovHelper("COUNTRY", "b64", "Fr", "CODE:Code:txtCode;NAME:Name:txtName",
                                                             "0,1", "True", "False", "20").ToHtmlString());
            Assert.Equal("GridLOV", Attr(lov, "id"));
            Assert.Equal("Fr", Attr(lov, "lvSearchTerm"));
            Assert.Equal("MOL.Web.LOV.lvComplete", Attr(lov, "data-oncomplete"));
            Assert.Equal("MOL.Web.LOV.lvLoad", Attr(lov, "data-onload"));
            Assert.Null(Attr(lov, "data-onrowselect"));
            Assert.Equal("CODE,NAME", Attr(lov, "lvMapping"));
            Assert.Equal("{'txtCode':'CODE','txtName':'NAME'}", Attr(lov, "lvMappingJson"));

            // With the multi-select flag "False" the handlers swap: row-select is set and complete
            // is absent. The page size "20" lands in data-page-size.
            XElement single = XElement.Parse(Html().UILovHelper("COUNTRY", "b64", "Fr", "CODE:Code:txtCode", null, "False", "True", "20").ToHtmlString());
            Assert.Equal("20", Attr(single, "data-page-size"));
            Assert.Equal("MOL.Web.LOV.lvRowSelect", Attr(single, "data-onrowselect"));
            Assert.Null(Attr(single, "data-oncomplete"));
        }

        [Fact]
        public void LovButtonsCarryTheLovAttributes()
        {
            // LovHelper renders a single button rather than a grid, and its attributes carry what
            // the client-side showCacheLov call reads.
            XElement button = XElement.Parse(Html().LovHelper("lovCountry", "txtCountry", 3, Search, new CountryColumns(),
                                                              "Countries", "600", "400", new ActiveOnly(), "Pick").ToHtmlString());
            Assert.Equal("MOL.Web.LOV.showCacheLov('txtCountry',this.id);", Attr(button, "onclick"));
            Assert.Equal("Pick", Attr(button, "title"));
            // Area, controller and action joined with '/' give the route the LOV dialog loads
            // from.
            Assert.Equal("UILOV/CommonAcLov/Lov", Attr(button, "lvArea") + "/" + Attr(button, "lvController") + "/" + Attr(button, "lvAction"));
            // lvPageSize comes out as 10 even though no page size argument is passed; the helper
            // supplies it.
            Assert.Equal("Countries|600|400|COUNTRY|3|10|True", string.Join("|", new[] { "lvTitle", "lvWidth", "lvHeight", "lvCacheName", "lvMinChars", "lvPageSize", "lvDistinct" }.Select(a => Attr(button, a))));
            // Unlike the grid, the button carries the raw mapping string unchanged.
            Assert.Equal("CODE:Code:txtCode;NAME:Name:txtName;ID:null:hidId", Attr(button, "lvMapping"));
            Assert.Equal("STATUS=Structured", Attr(button, "lvPreFilter"));

            XElement multi = XElement.Parse(Html().LovMultiSelectHelper("lovMs", "txtCountry", 3, Search, new CountryColumns(), "1,2",
                                                                        "Countries", "600", "400", MultiSelectReturnTarget.MultiSelectPanel).ToHtmlString());
            // No title argument is given here, so no title attribute is rendered.
            Assert.Null(Attr(multi, "title"));
            Assert.Equal("True", Attr(multi, "lvMultiSelect"));
            Assert.Equal("MultiSelectPanel", Attr(multi, "lvMultiSelectReturnTarget"));
            Assert.Equal("1,2", Attr(multi, "lvCheckBoxMappings"));
        }
    }
}
