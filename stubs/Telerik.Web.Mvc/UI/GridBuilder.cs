// Stand-in for Telerik MVC's grid builder (Telerik.Web.Mvc.UI.GridBuilder<T>), as used by
// Infra.UI.AutoCompleteLovExtension. It renders a plain, client-bound HTML table: id = the grid's
// name, the caller's html attributes, one header cell per column, and the grid's settings and
// client event handler names as data- attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Telerik.Web.Mvc.UI
{
    public enum GridSortMode
    {
        SingleColumn = 0,
        MultipleColumn = 1
    }

    public class GridBuilder<T> : IHtmlString where T : class
    {
        private readonly List<GridColumn> columns = new List<GridColumn>();
        private readonly List<string> dataKeys = new List<string>();
        private readonly IDictionary<string, object> htmlAttributes = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly GridSettings settings = new GridSettings();
        private string name;

        public GridBuilder<T> Name(string componentName)
        {
            name = componentName;
            return this;
        }

        public GridBuilder<T> Columns(Action<GridColumnFactory<T>> configurator)
        {
            configurator(new GridColumnFactory<T>(columns));
            return this;
        }

        public GridBuilder<T> DataKeys(Action<GridDataKeyFactory<T>> configurator)
        {
            configurator(new GridDataKeyFactory<T>(dataKeys));
            return this;
        }

        public GridBuilder<T> Reorderable(Action<GridReorderingSettingsBuilder> configurator)
        {
            configurator(new GridReorderingSettingsBuilder(settings));
            return this;
        }

        public GridBuilder<T> Resizable(Action<GridResizingSettingsBuilder> configurator)
        {
            configurator(new GridResizingSettingsBuilder(settings));
            return this;
        }

        /// <summary>Turns paging on (10 rows a page unless the configurator says otherwise).</summary>
        public GridBuilder<T> Pageable(Action<GridPagerSettingsBuilder> configurator)
        {
            settings.Pageable = true;
            configurator(new GridPagerSettingsBuilder(settings));
            return this;
        }

        public GridBuilder<T> Selectable()
        {
            settings.Selectable = true;
            return this;
        }

        public GridBuilder<T> Sortable(Action<GridSortSettingsBuilder> configurator)
        {
            settings.Sortable = true;
            configurator(new GridSortSettingsBuilder(settings));
            return this;
        }

        public GridBuilder<T> Filterable()
        {
            settings.Filterable = true;
            return this;
        }

        public GridBuilder<T> Scrollable()
        {
            settings.Scrollable = true;
            return this;
        }

        /// <summary>Adds client event handlers; later calls add to (or replace) earlier ones.</summary>
        public GridBuilder<T> ClientEvents(Action<GridClientEventsBuilder> configurator)
        {
            configurator(new GridClientEventsBuilder(settings.ClientEvents));
            return this;
        }

        /// <summary>
        /// Adds the properties of an anonymous object as attributes of the table ("_" in a name
        /// becomes "-"); a later value for the same name replaces the earlier one.
        /// </summary>
        public GridBuilder<T> HtmlAttributes(object attributes)
        {
            foreach (KeyValuePair<string, object> attribute in HtmlHelper.AnonymousObjectToHtmlAttributes(attributes))
            {
                htmlAttributes[attribute.Key] = attribute.Value;
            }

            return this;
        }

        public string ToHtmlString()
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidOperationException("The grid needs a Name before it is rendered.");
            }

            // Renders only a bare table with the settings and event names as data- attributes and
            // an empty body; Telerik MVC's grid instead renders a wrapping div with its own markup
            // and registers a client-side initialization script.
            var table = new TagBuilder("table");
            table.MergeAttributes(htmlAttributes, true);
            table.MergeAttribute("id", name, true);

            if (dataKeys.Count > 0)
            {
                table.MergeAttribute("data-keys", string.Join(",", dataKeys), true);
            }

            settings.WriteTo(table);

            var headerRow = new StringBuilder();
            foreach (GridColumn column in columns)
            {
                headerRow.Append(column.RenderHeader());
            }

            var tr = new TagBuilder("tr") { InnerHtml = headerRow.ToString() };
            var thead = new TagBuilder("thead") { InnerHtml = tr.ToString() };
            var tbody = new TagBuilder("tbody");
            table.InnerHtml = thead.ToString() + tbody.ToString();

            return table.ToString(TagRenderMode.Normal);
        }

        public override string ToString()
        {
            return ToHtmlString();
        }
    }

    /// <summary>Grid-wide settings shared by the settings builders.</summary>
    internal class GridSettings
    {
        public GridSettings()
        {
            PageSize = 10;
            SortMode = GridSortMode.SingleColumn;
            ClientEvents = new SortedDictionary<string, string>(StringComparer.Ordinal);
        }

        public bool Pageable { get; set; }
        public int PageSize { get; set; }
        public bool Selectable { get; set; }
        public bool Sortable { get; set; }
        public GridSortMode SortMode { get; set; }
        public bool Filterable { get; set; }
        public bool Scrollable { get; set; }
        public bool ReorderableColumns { get; set; }
        public bool ResizableColumns { get; set; }

        /// <summary>Handler names by data- attribute name, e.g. data-onload.</summary>
        public IDictionary<string, string> ClientEvents { get; private set; }

        public void WriteTo(TagBuilder table)
        {
            if (Pageable)
            {
                table.MergeAttribute("data-pageable", "true", true);
                table.MergeAttribute("data-page-size", PageSize.ToString(CultureInfo.InvariantCulture), true);
            }

            if (Selectable)
            {
                table.MergeAttribute("data-selectable", "true", true);
            }

            if (Sortable)
            {
                table.MergeAttribute("data-sortable", "true", true);
                table.MergeAttribute("data-sort-mode", SortMode.ToString(), true);
            }

            if (Filterable)
            {
                table.MergeAttribute("data-filterable", "true", true);
            }

            if (Scrollable)
            {
                table.MergeAttribute("data-scrollable", "true", true);
            }

            if (ReorderableColumns)
            {
                table.MergeAttribute("data-reorderable", "true", true);
            }

            if (ResizableColumns)
            {
                table.MergeAttribute("data-resizable", "true", true);
            }

            foreach (KeyValuePair<string, string> clientEvent in ClientEvents)
            {
                table.MergeAttribute(clientEvent.Key, clientEvent.Value, true);
            }
        }
    }

    public class GridReorderingSettingsBuilder
    {
        private readonly GridSettings settings;

        internal GridReorderingSettingsBuilder(GridSettings settings)
        {
            this.settings = settings;
        }

        public GridReorderingSettingsBuilder Columns(bool value)
        {
            settings.ReorderableColumns = value;
            return this;
        }
    }

    public class GridResizingSettingsBuilder
    {
        private readonly GridSettings settings;

        internal GridResizingSettingsBuilder(GridSettings settings)
        {
            this.settings = settings;
        }

        public GridResizingSettingsBuilder Columns(bool value)
        {
            settings.ResizableColumns = value;
            return this;
        }
    }

    public class GridPagerSettingsBuilder
    {
        private readonly GridSettings settings;

        internal GridPagerSettingsBuilder(GridSettings settings)
        {
            this.settings = settings;
        }

        public GridPagerSettingsBuilder PageSize(int pageSize)
        {
            if (pageSize < 1)
            {
                throw new ArgumentOutOfRangeException("pageSize", "A page holds at least one row.");
            }

            settings.PageSize = pageSize;
            return this;
        }
    }

    public class GridSortSettingsBuilder
    {
        private readonly GridSettings settings;

        internal GridSortSettingsBuilder(GridSettings settings)
        {
            this.settings = settings;
        }

        public GridSortSettingsBuilder SortMode(GridSortMode sortMode)
        {
            settings.SortMode = sortMode;
            return this;
        }
    }

    /// <summary>Names the JavaScript functions the grid calls on its client events.</summary>
    public class GridClientEventsBuilder
    {
        private readonly IDictionary<string, string> events;

        internal GridClientEventsBuilder(IDictionary<string, string> events)
        {
            this.events = events;
        }

        public GridClientEventsBuilder OnLoad(string handlerName)
        {
            return Set("data-onload", handlerName);
        }

        public GridClientEventsBuilder OnDataBinding(string handlerName)
        {
            return Set("data-ondatabinding", handlerName);
        }

        public GridClientEventsBuilder OnRowSelect(string handlerName)
        {
            return Set("data-onrowselect", handlerName);
        }

        public GridClientEventsBuilder OnRowDataBound(string handlerName)
        {
            return Set("data-onrowdatabound", handlerName);
        }

        public GridClientEventsBuilder OnComplete(string handlerName)
        {
            return Set("data-oncomplete", handlerName);
        }

        private GridClientEventsBuilder Set(string attributeName, string handlerName)
        {
            if (string.IsNullOrEmpty(handlerName))
            {
                events.Remove(attributeName);
            }
            else
            {
                events[attributeName] = handlerName;
            }

            return this;
        }
    }

    /// <summary>Collects the grid's data keys, each named by its expression text.</summary>
    public class GridDataKeyFactory<T> where T : class
    {
        private readonly IList<string> keys;

        internal GridDataKeyFactory(IList<string> keys)
        {
            this.keys = keys;
        }

        /// <summary>Adds a key: p =&gt; p.Table.Columns[0] is named "Table.Columns[0]".</summary>
        public void Add<TValue>(Expression<Func<T, TValue>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            string keyName = ExpressionHelper.GetExpressionText(expression);
            keys.Add(string.IsNullOrEmpty(keyName) ? expression.Body.ToString() : keyName);
        }
    }
}
