// Stand-in for the outside ObjectListView library (namespace BrightIdeasSoftware), which no package
// registry here serves. Only the members that AmaCheck calls are written: a ListView in details view
// whose rows are built from model objects by the columns' aspect names, a text filter that really
// filters the shown rows, and a right-click event that tells the clicked column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public HighlightTextRenderer Renderer { get; set; }

        public string GetStringValue(object model)
        {
            if (string.IsNullOrEmpty(AspectName) || model == null)
                return string.Empty;
            // Only a public property named exactly by AspectName is read here; the library also
            // reads fields and parameterless methods and follows dotted paths, which in this stub
            // give an empty string.
            PropertyInfo property = model.GetType().GetProperty(AspectName);
            object value = property == null ? null : property.GetValue(model, null);
            return value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// This stub only holds the filter and draws nothing, unlike the library's renderer, which
    /// highlights the matched text in each cell.
    /// </summary>
    public class HighlightTextRenderer
    {
        public HighlightTextRenderer(TextMatchFilter filter)
        {
            Filter = filter;
        }

        public TextMatchFilter Filter { get; set; }
    }

    public class TextMatchFilter
    {
        private readonly ObjectListView listView;
        private readonly Predicate<string> match;

        private TextMatchFilter(ObjectListView listView, Predicate<string> match)
        {
            this.listView = listView;
            this.match = match;
        }

        public static TextMatchFilter Contains(ObjectListView olv, string text)
        {
            return new TextMatchFilter(olv, s => s.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public static TextMatchFilter Prefix(ObjectListView olv, string text)
        {
            return new TextMatchFilter(olv, s => s.StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
        }

        public static TextMatchFilter Regex(ObjectListView olv, string pattern)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return new TextMatchFilter(olv, s => regex.IsMatch(s));
        }

        /// <summary>True when the text of any column of the model matches.</summary>
        public bool Filter(object model)
        {
            foreach (ColumnHeader column in listView.Columns)
            {
                OLVColumn olvColumn = column as OLVColumn;
                if (olvColumn != null && match(olvColumn.GetStringValue(model)))
                    return true;
            }
            return false;
        }
    }

    public class CellRightClickEventArgs : EventArgs
    {
        public int ColumnIndex { get; set; }
        public object Model { get; set; }
    }

    public class ObjectListView : ListView
    {
        private List<object> objects = new List<object>();
        private TextMatchFilter additionalFilter;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
        }

        public event EventHandler<CellRightClickEventArgs> CellRightClick;

        public HighlightTextRenderer DefaultRenderer { get; set; }

        /// <summary>Every model given to the list, shown or filtered out.</summary>
        public IEnumerable Objects
        {
            get { return objects; }
            set { SetObjects(value); }
        }

        public TextMatchFilter AdditionalFilter
        {
            get { return additionalFilter; }
            set
            {
                additionalFilter = value;
                BuildItems();
            }
        }

        public void SetObjects(IEnumerable collection)
        {
            objects = new List<object>();
            if (collection != null)
            {
                foreach (object model in collection)
                    objects.Add(model);
            }
            BuildItems();
        }

        public OLVColumn GetColumn(int index)
        {
            return (OLVColumn)Columns[index];
        }

        private void BuildItems()
        {
            BeginUpdate();
            Items.Clear();
            foreach (object model in objects)
            {
                if (additionalFilter != null && !additionalFilter.Filter(model))
                    continue;
                ListViewItem item = new ListViewItem(GetColumn(0).GetStringValue(model));
                for (int i = 1; i < Columns.Count; i++)
                    item.SubItems.Add(GetColumn(i).GetStringValue(model));
                item.Tag = model;
                Items.Add(item);
            }
            EndUpdate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item == null)
                return;
            SelectedItems.Clear();
            item.Selected = true;
            OnCellRightClick(item, ColumnAt(e.X));
        }

        private void OnCellRightClick(ListViewItem item, int columnIndex)
        {
            if (CellRightClick != null && columnIndex >= 0)
                CellRightClick(this, new CellRightClickEventArgs { ColumnIndex = columnIndex, Model = item.Tag });
        }

        private int ColumnAt(int x)
        {
            int left = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                left += Columns[i].Width;
                if (x < left)
                    return i;
            }
            return -1;
        }
    }
}
