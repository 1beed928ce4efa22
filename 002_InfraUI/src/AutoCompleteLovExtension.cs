/*
 * Renders cache-backed list-of-values controls for MVC views: a hidden auto-complete grid, a
 * launcher button for a popup LOV, and the grid such a popup displays. Every grid goes through
 * BuildBaseGrid. It parses a "field:title:target;..." mapping string into Telerik grid columns and
 * returns the grid together with a comma list of field names and a "{'target':'field',...}"
 * literal. The public helpers then put lv-prefixed HTML attributes on the grid or button: cache
 * key, base64 search, bind URL, pre-filter and JS hooks. Client script functions under MOL.Web.LOV
 * are registered as handlers and receive these settings. UILovHelper accepts the same settings
 * back as plain strings, comparing multiSelect to "True" and parsing pageSize as an int.
 */
namespace Infra.UI
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Routing;
    using Jalnoro.Lib.LibCacheCommon;
    using Jalnoro.Lib.LibCacheCommon.Interfaces;
    using Telerik.Web.Mvc.UI;

    public static class AutoCompleteLovExtension
    {
        /// <summary>
        /// Area, controller and action of the LOV endpoint. LovArea and LovController also build
        /// the BindCommonAcLov URL for every grid, while LovAction is only written onto the two
        /// launcher buttons.
        /// </summary>
        private const string LovArea = "UILOV";
        private const string LovController = "CommonAcLov";
        private const string LovAction = "Lov";

        /// <summary>
        /// Single-select auto-complete: a hidden div whose id is autoCompleteId wraps a pageable,
        /// selectable grid. autoCompleteId is emitted as lvTargetId and targetId as lvSrcId, so
        /// both ids reach the client handlers through the grid's attributes.
        /// </summary>
        public static MvcHtmlString AutoCompleteHelper(this HtmlHelper helper,
                                                       string autoCompleteId,
                                                       string targetId,
                                                       int minSearchChars,
                                                       BaseCacheSearch cacheSearch,
                                                       ICacheHelper columnMappings,
                                                       ICacheQueryBuilder preFilter = null,
                                                       string width = "550px",
                                                       int pageSize = 10,
                                                       string preSelectJs = null,
                                                       string postSelectJs = null)
        {
            #region Definitions and variables

            // The "Grid" suffix keeps the grid's name distinct from the wrapping div, which takes
            // autoCompleteId itself. For example, "city" gives div "city" and grid "cityGrid".
            // Passing false means no checkbox column, and the grid is paged at pageSize.
            var grid = BuildBaseGrid(helper,
                                     autoCompleteId + "Grid",
                                     columnMappings.GetAutoCompleteColumns(),
                                     false,
                                     null,
                                     pageSize);

            #endregion

            // The URL is built from the current request context with area = UILOV, so it targets
            // the LOV area's BindCommonAcLov action whatever area the calling view belongs to.
            var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            var actionUrl = urlHelper.Action("BindCommonAcLov", LovController, new { area = LovArea });

            // Wires the grid to the ac* load, data-binding and row-select script handlers and
            // stamps the lv* settings on it. lvMapping receives BuildBaseGrid's comma field list
            // and lvMappingJson its target-to-field literal. lvPreFilter is null when no
            // pre-filter is given, and the trailing width property is emitted as a plain width
            // attribute.
            grid.Item1.ClientEvents(evts =>
            {
                evts.OnLoad("MOL.Web.LOV.acLoad");
                evts.OnDataBinding("MOL.Web.LOV.acDataBinding");
                evts.OnRowSelect("MOL.Web.LOV.acRowSelect");
            })

             .HtmlAttributes(new
                        {
                            lvMultiSelect = false,
                            lvSave = false,
                            lvMinChars = minSearchChars,
                            lvCacheName = cacheSearch.TableKey,
                            lvCacheSearch = cacheSearch.ToBase64(),
                            lvBindUrl = actionUrl,
                            lvTargetId = autoCompleteId,
                            lvSrcId = targetId,
                            lvMapping = grid.Item2,
                            lvMappingJson = grid.Item3,
                            lvPageSize = pageSize,
                            lvPreFilter = preFilter == null ? null : preFilter.GetQuery(QueryType.Structured),
                            lvPreSelectJs = preSelectJs,
                            lvPostSelectJs = postSelectJs,
                            lvDistinct = columnMappings.ShowDistinctValuesOnly,
                            width
                        });

            //Div for auto complete grid
            var divBuilder = new TagBuilder("div");
            // The div's id is the value the grid carries as lvTargetId.
            divBuilder.Attributes.Add("id", autoCompleteId);
            // The popup starts hidden (display:none), floats above the page at z-index 20000 and
            // takes width verbatim. The width string must therefore carry its unit: "550px" gives
            // "width:550px;".
            divBuilder.Attributes.Add("style", "position:absolute;z-index: 20000;width:" + width + ";display:none;");

            // Render opening div tag
            var divString = divBuilder.ToString(TagRenderMode.StartTag);

            // The start tag, the grid's markup and the end tag are concatenated so the grid
            // renders inside the positioned div.
            divString = divString + grid.Item1.ToHtmlString();
            // Render closing div tag
            divString = divString + divBuilder.ToString(TagRenderMode.EndTag);
            // Wrapping the result in MvcHtmlString stops Razor from HTML-encoding the markup a
            // second time.
            return MvcHtmlString.Create(divString);
        }

        /// <summary>
        /// Multi-select variant of the auto-complete. BuildBaseGrid adds a checkbox column driven
        /// by checkBoxMappings and makes the grid scrollable rather than paged.
        /// multiSelectReturnTarget is emitted by its enum member name.
        /// </summary>
        public static MvcHtmlString AutoCompleteMultiSelectHelper(this HtmlHelper helper,
                                                                  string autoCompleteId,
                                                                  string targetId,
                                                                  int minSearchChars,
                                                                  BaseCacheSearch cacheSearch,
                                                                  ICacheHelper columnMappings,
                                                                  string checkBoxMappings,
                                                                  MultiSelectReturnTarget multiSelectReturnTarget,
                                                                  ICacheQueryBuilder preFilter = null,
                                                                  string width = "550px",
                                                                  string preSelectJs = null,
                                                                  string postSelectJs = null)
        {
            #region Definitions and variables

            // checkBoxMappings holds "textIndex,valueIndex" into the parsed column list. With
            // "CODE:Code:a;NAME:Name:b" and "1,0", each checkbox gets text from NAME and value
            // from CODE.
            var grid = BuildBaseGrid(helper,
                                     autoCompleteId + "Grid",
                                     columnMappings.GetAutoCompleteColumns(),
                                     true,
                                     checkBoxMappings,
                                     10);

            #endregion

            // The bind URL is the same UILOV BindCommonAcLov endpoint the single-select grid uses.
            var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            var actionUrl = urlHelper.Action("BindCommonAcLov", LovController, new { area = LovArea });

            // No OnRowSelect handler here, because rows are picked through the checkbox column,
            // whose onclick calls msChkCheck. lvPageSize is sent as -1 since this grid scrolls
            // instead of paging, and lvMultiSelect is true.
            grid.Item1.ClientEvents(evts =>
            {
                evts.OnLoad("MOL.Web.LOV.acLoad");
                evts.OnDataBinding("MOL.Web.LOV.acDataBinding");
            })

             .HtmlAttributes(new
                        {
                            lvMultiSelect = true,
                            lvMultiSelectReturnTarget = multiSelectReturnTarget.ToString(),
                            lvSave = false,
                            lvMinChars = minSearchChars,
                            lvCacheName = cacheSearch.TableKey,
                            lvCacheSearch = cacheSearch.ToBase64(),
                            lvBindUrl = actionUrl,
                            lvTargetId = autoCompleteId,
                            lvSrcId = targetId,
                            lvMapping = grid.Item2,
                            lvMappingJson = grid.Item3,
                            lvPageSize = -1,
                            lvPreFilter = preFilter == null ? null : preFilter.GetQuery(QueryType.Structured),
                            lvDistinct = columnMappings.ShowDistinctValuesOnly,
                            lvPreSelectJs = preSelectJs,
                            lvPostSelectJs = postSelectJs,
                            width
                        });

            //Div for auto complete grid
            var divBuilder = new TagBuilder("div");
            // As in the single-select helper, this id is the one the grid carries as lvTargetId.
            divBuilder.Attributes.Add("id", autoCompleteId);
            // This popup uses z-index 10 rather than 20000. Width is again inserted verbatim and
            // needs its unit.
            divBuilder.Attributes.Add("style", "position:absolute;z-index: 10;width:" + width + ";display:none;");

            // Render opening div tag
            var divString = divBuilder.ToString(TagRenderMode.StartTag);

            // The grid markup goes between the div's start and end tags, as in AutoCompleteHelper.
            divString = divString + grid.Item1.ToHtmlString();
            // Render closing div tag
            divString = divString + divBuilder.ToString(TagRenderMode.EndTag);
            return MvcHtmlString.Create(divString);
        }

        /// <summary>
        /// Builds the lov button and assigns necessary attributes to it.
        /// Use this version when building launching LOV from cache
        /// </summary>
        public static MvcHtmlString LovHelper(this HtmlHelper html,
                                              string lovId,
                                              string targetId,
                                              int minSearchChars,
                                              BaseCacheSearch cacheSearch,
                                              ICacheHelper columnMappings,
                                              string lovTitle,
                                              string width,
                                              string height,
                                              ICacheQueryBuilder preFilter = null,
                                              string toolTip = null,
                                              int pageSize = 10,
                                              string preSelectJs = null,
                                              string postSelectJs = null)
        {
            // Renders only a button; no grid is built here. Unlike the grid helpers, lvMapping on
            // the button carries the raw "field:title:target;..." string from
            // GetAutoCompleteColumns, not a parsed field list. Booleans and ints are stored
            // through ToString, so lvDistinct becomes "True" or "False".
            var lovButton = new TagBuilder("input");
            lovButton.Attributes.Add("type", "button");
            lovButton.Attributes.Add("id", lovId);
            // The value is empty, so the button shows no text and its look comes from the btnLov
            // class.
            lovButton.Attributes.Add("value", string.Empty);
            // targetId is placed inside single quotes in the script, so it must be a plain id
            // without quote characters. this.id passes the button's own id, the element carrying
            // all the lv* attributes.
            lovButton.Attributes.Add("onclick",
                "MOL.Web.LOV.showCacheLov('" + targetId + "',this.id);");
            lovButton.Attributes.Add("class", "btnLov");

            // The title attribute is only added for a non-empty tooltip, so no empty title
            // attribute is rendered.
            if (!string.IsNullOrEmpty(toolTip))
            {
                lovButton.Attributes.Add("title", toolTip);
            }

            //lvArea
            lovButton.Attributes.Add("lvArea", LovArea);

            //Controller
            lovButton.Attributes.Add("lvController", LovController);

            //Action method
            lovButton.Attributes.Add("lvAction", LovAction);

            //Title
            lovButton.Attributes.Add("lvTitle", lovTitle);

            //width
            lovButton.Attributes.Add("lvWidth", width);

            //height
            lovButton.Attributes.Add("lvHeight", height);

            //cachename
            lovButton.Attributes.Add("lvCacheName", cacheSearch.TableKey);

            //cachesearch
            lovButton.Attributes.Add("lvCacheSearch", cacheSearch.ToBase64());
            
            //Setting min chars
            lovButton.Attributes.Add("lvMinChars", minSearchChars.ToString());

            //mapping
            lovButton.Attributes.Add("lvMapping", 
                columnMappings.GetAutoCompleteColumns());

            //Prefilter
            lovButton.Attributes.Add("lvPreFilter",
                preFilter == null ? null: preFilter.GetQuery(QueryType.Structured));

            //Defaultpagesize
            lovButton.Attributes.Add("lvPageSize", pageSize.ToString());

            //Distinct
            lovButton.Attributes.Add("lvDistinct", 
                columnMappings.ShowDistinctValuesOnly.ToString());

            // The JS hook strings are stored as given, null included.
            lovButton.Attributes.Add("lvPreSelectJs", preSelectJs);

            lovButton.Attributes.Add("lvPostSelectJs", postSelectJs);

            // ToString renders the input tag with every attribute added above.
            return MvcHtmlString.Create(lovButton.ToString());
        }

        /// <summary>
        /// Build the lov button and assigns necessary attributes to it for multi-select lov.
        /// Use this version when building launching multi-select LOV from cache
        /// </summary>
        public static MvcHtmlString LovMultiSelectHelper(this HtmlHelper html,
                                                        string lovId,
                                                        string targetId,
                                                        int minSearchChars,
                                                        BaseCacheSearch cacheSearch,
                                                        ICacheHelper columnMappings,
                                                        string checkBoxMappings,
                                                        string lovTitle,
                                                        string width,
                                                        string height,
                                                        MultiSelectReturnTarget multiSelectReturnTarget,
                                                        ICacheQueryBuilder preFilter = null,
                                                        string toolTip = null,
                                                        string preSelectJs = null,
                                                        string postSelectJs = null)
        {
            // Same button as LovHelper, plus lvMultiSelect, lvMultiSelectReturnTarget and
            // lvCheckBoxMappings; it has no lvPageSize. lvMultiSelect is true.ToString(), which is
            // "True", the exact string UILovHelper compares multiSelect against.
            var lovButton = new TagBuilder("input");
            lovButton.Attributes.Add("type", "button");
            lovButton.Attributes.Add("id", lovId);
            lovButton.Attributes.Add("value", string.Empty);
            // As in LovHelper, targetId sits inside single quotes and must not contain a quote.
            lovButton.Attributes.Add("onclick",
                "MOL.Web.LOV.showCacheLov('" + targetId + "',this.id);");
            lovButton.Attributes.Add("class", "btnLov");

            // A tooltip only becomes a title attribute when it is non-empty.
            if (!string.IsNullOrEmpty(toolTip))
            {
                lovButton.Attributes.Add("title", toolTip);
            }

            //lvArea
            lovButton.Attributes.Add("lvArea", LovArea);

            //Controller
            lovButton.Attributes.Add("lvController", LovController);

            //Action method
            lovButton.Attributes.Add("lvAction", LovAction);

            //Title
            lovButton.Attributes.Add("lvTitle", lovTitle);

            //width
            lovButton.Attributes.Add("lvWidth", width);

            //height
            lovButton.Attributes.Add("lvHeight", height);

            //cachename
            lovButton.Attributes.Add("lvCacheName", cacheSearch.TableKey);

            //cachesearch
            lovButton.Attributes.Add("lvCacheSearch", cacheSearch.ToBase64());

            //Setting min chars
            lovButton.Attributes.Add("lvMinChars", minSearchChars.ToString());

            //mapping
            lovButton.Attributes.Add("lvMapping", columnMappings.GetAutoCompleteColumns());

            //Prefilter
            lovButton.Attributes.Add("lvPreFilter",
                preFilter == null ? null : preFilter.GetQuery(QueryType.Structured));
                
            //MultiSelect
            lovButton.Attributes.Add("lvMultiSelect", true.ToString());

            //Multi select return target
            lovButton.Attributes.Add("lvMultiSelectReturnTarget", multiSelectReturnTarget.ToString());

            //CheckBoxMapping
            lovButton.Attributes.Add("lvCheckBoxMappings", 
                checkBoxMappings);

            //Distinct
            lovButton.Attributes.Add("lvDistinct",
                columnMappings.ShowDistinctValuesOnly.ToString());

            // The JS hook strings are stored as given, null included.
            lovButton.Attributes.Add("lvPreSelectJs", preSelectJs);

            lovButton.Attributes.Add("lvPostSelectJs", postSelectJs);

            // ToString renders the input tag with every attribute added above.
            return MvcHtmlString.Create(lovButton.ToString());
        }

        /// <summary>
        /// UIs the lov helper.
        /// Use this version when displaying results of search from cache, searching in cache
        /// </summary>
        public static MvcHtmlString UILovHelper(this HtmlHelper helper,
                                                string cacheName,
                                                string cacheSearch,
                                                string searchTerm,
                                                string columnMappings,
                                                string checkBoxMappings,
                                                string multiSelect,
                                                string distinct,
                                                string pageSize = "10",
                                                string preFilter = null,
                                                string preSelectJs = null,
                                                string postSelectJs = null)
        {
            // The grid name is fixed as "GridLOV", so a page can hold only one such grid without
            // an id clash. multiSelect is compared case-sensitively to "True"; "true", null or
            // anything else gives a single-select grid. int.Parse throws on a null or non-numeric
            // pageSize.
            var grid = BuildBaseGrid(helper, "GridLOV",
                                    columnMappings,
                                    multiSelect == "True",
                                    checkBoxMappings,
                                    int.Parse(pageSize));

            var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            var actionUrl = urlHelper.Action("BindCommonAcLov", LovController, new { area = LovArea });

            // Every setting arrives as a string and is re-emitted unchanged, apart from the
            // grid-derived lvMapping and lvMappingJson. lvCurrentPageIndex starts at 1.
            grid.Item1
                .HtmlAttributes(new
            {
                lvBindUrl = actionUrl,
                lvMapping = grid.Item2,
                lvCacheName = cacheName,
                lvCacheSearch = cacheSearch,
                lvMappingJson = grid.Item3,
                lvPageSize = pageSize,
                lvCurrentPageIndex = 1,
                lvSearchTerm = searchTerm,
                lvPreFilter = preFilter,
                lvDistinct = distinct,
                lvPreSelectJs = preSelectJs,
                lvPostSelectJs = postSelectJs,
                lvSave = false,
            });

            // Multi-select grids only get a completion handler. Single-select grids get row-select
            // and row-data-bound handlers instead.
            if(multiSelect == "True")
            {
                grid.Item1.ClientEvents(evts =>
                {
                    evts.OnComplete("MOL.Web.LOV.lvComplete");
                });
            }
            else
            {
                grid.Item1.ClientEvents(evts =>
                {
                    evts.OnRowSelect("MOL.Web.LOV.lvRowSelect");
                    evts.OnRowDataBound("MOL.Web.LOV.lvRowDataBound");
                });

            }

            // Registered after the mode-specific handlers, the load and data-binding handlers
            // apply to both modes.
            grid.Item1.ClientEvents(evts =>
            {
                evts.OnLoad("MOL.Web.LOV.lvLoad");
                evts.OnDataBinding("MOL.Web.LOV.lvDataBinding");
            });

            // Only the grid markup is returned; unlike the auto-complete helpers, no wrapping div
            // is added.
            return MvcHtmlString.Create(grid.Item1.ToHtmlString());
        }

        /// <summary>
        /// Builds the base grid.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns></returns>
        private static Tuple<GridBuilder<DataRow>, string, string> BuildBaseGrid(
            HtmlHelper helper,
            string gridName,
            string columnMappings,
            bool multiSelect,
            string checkBoxMappings = null,
            int pageSize = 10)
        {
            #region Definitions and variables

            // The grid is typed over DataRow, so columns are bound by field-name string rather
            // than by property expression.
            var grid = helper.Telerik().Grid<DataRow>();

            // Entries are separated by ';' and their parts by ':'.
            // "CODE:Code:txtCode;NAME:null:txtName" becomes
            // [["CODE","Code","txtCode"],["NAME","null","txtName"]]. Each entry needs three parts;
            // fewer throws IndexOutOfRangeException in the loop below, and a trailing ';' yields a
            // one-part entry that throws the same way.
            string[][] columnMapping = columnMappings.Split(';').Select(t => t.Split(':')).ToArray();
            // cols collects field names and mapping builds the target-to-field literal; both are
            // filled inside the Columns lambda.
            string cols = string.Empty;
            string mapping = "{";

            #endregion

            // Appending "}" after this call relies on Columns having run the lambda before
            // returning.
            grid.Columns(columns =>
            {
                //In case of multiselect, grid will contain a checkbox
                if(multiSelect)
                {
                    // A null checkBoxMappings throws NullReferenceException here. Both parts must
                    // parse as ints that index existing entries of columnMapping.
                    string[] checkBoxMapping = checkBoxMappings.Split(',');
                    int checkTextMapping = int.Parse(checkBoxMapping[0]);
                    int checkValueMapping = int.Parse(checkBoxMapping[1]);

                    // The checkbox column is bound to the first field name. Its client template
                    // uses <#= field #> placeholders so each row's checkbox gets text and value
                    // from the chosen columns, and its onclick passes the grid's name to
                    // msChkCheck. The header is blank, the width is 27 and filtering is off.
                    columns.Bound(typeof (string), columnMapping[0][0])
                           .ClientTemplate("<input onclick=" + 
                                            "'MOL.Web.LOV.msChkCheck(\"" + gridName + "\");'" +
                                            " type='checkbox'" +
                                            " name='checkedRecords'" +
                                            " text=\"<#= " + columnMapping[checkTextMapping][0] + " #>\"" +
                                            " value='<#= " + columnMapping[checkValueMapping][0] + "#>' />")
                           .HeaderTemplate(" ")
                           .Width(27)
                           .Filterable(false);
                }

                // Columns are added in mapping order, after the checkbox column when there is one.
                for (int i = 0; i < columnMapping.Length; i++)
                {
                    //Hiding columns without a title
                    if (columnMapping[i][1].Equals("null"))
                    {
                        // A title given as the literal text "null" hides the column. The field
                        // still goes into cols and mapping, so hidden fields are still passed back
                        // to the client.
                        columns.Bound(typeof(string), columnMapping[i][0])
                               .Hidden(true);
                    }
                    else
                    {
                        columns.Bound(typeof(string), columnMapping[i][0])
                               .Title(columnMapping[i][1]);    
                    }
                    
                    // The separator is prepended to every entry but the first, so neither string
                    // ends with a dangling comma.
                    if (i != 0)
                    {
                        cols += ",";
                        mapping += ",";
                    }

                    cols += columnMapping[i][0];
                    // With the example above, the loop produces cols "CODE,NAME" and mapping
                    // "{'txtCode':'CODE','txtName':'NAME'}" once the closing brace is added.
                    mapping = mapping + "'" + columnMapping[i][2] + "':'" + columnMapping[i][0] + "'";
                }
            });
            mapping = mapping + "}";

            // Rows are keyed by the first column of the DataRow's table.
            grid.Name(gridName)
                .Reorderable(reordering => reordering.Columns(true))
                .Resizable(resizing => resizing.Columns(true))
                .DataKeys(dk => dk.Add(p => p.Table.Columns[0]));

            // Single-select grids page at pageSize and allow selection, multi-column sorting and
            // filtering. Multi-select grids only scroll, so pageSize has no part in them.
            if(!multiSelect)
            {
                grid.Pageable(paging => paging.PageSize(pageSize))
                    .Selectable()
                    .Sortable(sorting => sorting.SortMode(GridSortMode.MultipleColumn))
                    .Filterable();
            }
            else
            {
                grid.Scrollable();
            }


            // Item1 is the grid, Item2 the comma field list and Item3 the mapping literal. The
            // callers emit these as lvMapping and lvMappingJson.
            return new Tuple<GridBuilder<DataRow>, string, string>(grid, cols, mapping);

        }
    }
}
