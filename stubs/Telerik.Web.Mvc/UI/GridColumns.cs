// Stand-in for Telerik MVC's grid column builders (Telerik.Web.Mvc.UI: GridColumnFactory<T>,
// GridBoundColumnBuilder<T>), as used by Infra.UI.AutoCompleteLovExtension.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.Mvc;

namespace Telerik.Web.Mvc.UI
{
    /// <summary>Adds columns to a grid.</summary>
    public class GridColumnFactory<T> where T : class
    {
        private readonly IList<GridColumn> columns;

        internal GridColumnFactory(IList<GridColumn> columns)
        {
            this.columns = columns;
        }

        /// <summary>Adds a column bound to the named member, whose values are of memberType.</summary>
        public GridBoundColumnBuilder<T> Bound(Type memberType, string memberName)
        {
            if (string.IsNullOrEmpty(memberName))
            {
                throw new ArgumentException("A bound column needs a member name.", "memberName");
            }

            var column = new GridColumn(memberType, memberName);
            columns.Add(column);
            return new GridBoundColumnBuilder<T>(column);
        }
    }

    public class GridBoundColumnBuilder<T> where T : class
    {
        private readonly GridColumn column;

        internal GridBoundColumnBuilder(GridColumn column)
        {
            this.column = column;
        }

        /// <summary>Header text; without it the header shows the member name.</summary>
        public GridBoundColumnBuilder<T> Title(string text)
        {
            column.Title = text;
            return this;
        }

        /// <summary>Raw HTML put in the header cell instead of the title.</summary>
        public GridBoundColumnBuilder<T> HeaderTemplate(string template)
        {
            column.HeaderTemplate = template;
            return this;
        }

        /// <summary>Client-side template of the column's cells (data-client-template on the header).</summary>
        public GridBoundColumnBuilder<T> ClientTemplate(string template)
        {
            column.ClientTemplate = template;
            return this;
        }

        /// <summary>Width in pixels.</summary>
        public GridBoundColumnBuilder<T> Width(int pixelWidth)
        {
            column.Width = pixelWidth;
            return this;
        }

        public GridBoundColumnBuilder<T> Hidden(bool value)
        {
            column.Hidden = value;
            return this;
        }

        public GridBoundColumnBuilder<T> Filterable(bool value)
        {
            column.Filterable = value;
            return this;
        }
    }

    /// <summary>One column of a grid and its header rendering.</summary>
    internal class GridColumn
    {
        public GridColumn(Type memberType, string member)
        {
            MemberType = memberType;
            Member = member;
            Filterable = true;
        }

        public Type MemberType { get; private set; }
        public string Member { get; private set; }
        public string Title { get; set; }
        public string HeaderTemplate { get; set; }
        public string ClientTemplate { get; set; }
        public int? Width { get; set; }
        public bool Hidden { get; set; }
        public bool Filterable { get; set; }

        public string RenderHeader()
        {
            var th = new TagBuilder("th");
            th.MergeAttribute("data-member", Member);
            if (MemberType != null)
            {
                th.MergeAttribute("data-type", MemberType.FullName);
            }

            if (ClientTemplate != null)
            {
                th.MergeAttribute("data-client-template", ClientTemplate);
            }

            if (!Filterable)
            {
                th.MergeAttribute("data-filterable", "false");
            }

            var style = new List<string>();
            if (Width.HasValue)
            {
                style.Add("width:" + Width.Value.ToString(CultureInfo.InvariantCulture) + "px");
            }

            if (Hidden)
            {
                style.Add("display:none");
            }

            if (style.Count > 0)
            {
                th.MergeAttribute("style", string.Join(";", style));
            }

            th.InnerHtml = HeaderTemplate ?? HttpUtility.HtmlEncode(string.IsNullOrEmpty(Title) ? Member : Title);
            return th.ToString(TagRenderMode.Normal);
        }
    }
}
