// Stand-in for the outside list control ComponentOwl.BetterListView, which no registry serves. It
// draws the column headers, one row per item (the item's text, then each sub-item's text or
// image), grid lines in ColorGridLines, and raises ItemMouseHover with the item under the mouse.
namespace ComponentOwl.BetterListView
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public enum BetterListViewGridLines
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public delegate void BetterListViewItemMouseHoverEventHandler(object sender, BetterListViewItemMouseHoverEventArgs eventArgs);

    public class BetterListViewItemMouseHoverEventArgs : EventArgs
    {
        public BetterListViewItemMouseHoverEventArgs(BetterListViewItem item)
        {
            Item = item;
        }

        public BetterListViewItem Item { get; private set; }
    }

    public class BetterListViewColumnHeader
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public int Width { get; set; }
    }

    public class BetterListViewItem
    {
        public BetterListViewItem()
        {
            Text = string.Empty;
            SubItems = new BetterListViewSubItemCollection();
        }

        public string Text { get; set; }

        public BetterListViewSubItemCollection SubItems { get; private set; }
    }

    /// <summary>Each sub-item is a string or an Image (or null, which draws nothing).</summary>
    public class BetterListViewSubItemCollection : Collection<object>
    {
        public void Add(string text)
        {
            base.Add(text);
        }

        public void Add(Image image)
        {
            base.Add(image);
        }
    }

    /// <summary>A collection that repaints its list when something is added.</summary>
    public class BetterListViewCollection<T> : Collection<T>
    {
        private readonly Control owner;

        public BetterListViewCollection(Control owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }

    public class BetterListViewColumnHeaderCollection : BetterListViewCollection<BetterListViewColumnHeader>
    {
        public BetterListViewColumnHeaderCollection(Control owner)
            : base(owner)
        {
        }

        public void AddRange(object[] columns)
        {
            foreach (BetterListViewColumnHeader column in columns)
            {
                Add(column);
            }
        }
    }

    /// <summary>
    /// This stub has no scroll bars, so rows below the bottom edge can't be brought into view, and
    /// a click selects nothing; the library's list scrolls its rows and selects the clicked item.
    /// </summary>
    public class BetterListView : Control, ISupportInitialize
    {
        private BorderStyle borderStyle = BorderStyle.FixedSingle;
        private BetterListViewItem hoverItem;

        public event BetterListViewItemMouseHoverEventHandler ItemMouseHover;

        public BetterListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Columns = new BetterListViewColumnHeaderCollection(this);
            Items = new BetterListViewCollection<BetterListViewItem>(this);
            ColorGridLines = SystemColors.ControlLight;
        }

        public BetterListViewColumnHeaderCollection Columns { get; private set; }

        public BetterListViewCollection<BetterListViewItem> Items { get; private set; }

        public Color ColorGridLines { get; set; }

        public BetterListViewGridLines GridLines { get; set; }

        /// <summary>
        /// Both tooltip switches are only stored here and no tooltip is ever shown, unlike the
        /// library's list, which shows item tooltips while they are on.
        /// </summary>
        public bool ShowToolTips { get; set; }

        public bool ShowToolTipsSubItems { get; set; }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        private int RowHeight
        {
            get { return Math.Max(Font.Height, 16) + 4; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int row = e.Y / RowHeight - 1;
            BetterListViewItem item = row >= 0 && row < Items.Count ? Items[row] : null;
            if (item != hoverItem)
            {
                hoverItem = item;
                if (item != null && ItemMouseHover != null)
                {
                    ItemMouseHover(this, new BetterListViewItemMouseHoverEventArgs(item));
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverItem = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int height = RowHeight;
            int x = 0;
            using (Pen grid = new Pen(ColorGridLines))
            {
                for (int index = 0; index < Columns.Count; index++)
                {
                    BetterListViewColumnHeader column = Columns[index];
                    Rectangle header = new Rectangle(x, 0, column.Width, height);
                    g.FillRectangle(SystemBrushes.Control, header);
                    TextRenderer.DrawText(g, column.Text, Font, header, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    g.DrawRectangle(SystemPens.ControlDark, header.X, header.Y, header.Width - 1, header.Height - 1);
                    for (int row = 0; row < Items.Count; row++)
                    {
                        object cell = index == 0 ? Items[row].Text : index <= Items[row].SubItems.Count ? Items[row].SubItems[index - 1] : null;
                        Rectangle bounds = new Rectangle(x, (row + 1) * height, column.Width, height);
                        Image image = cell as Image;
                        if (image != null)
                        {
                            g.DrawImage(image, bounds.X + 2, bounds.Y + (height - image.Height) / 2, image.Width, image.Height);
                        }
                        else if (cell != null)
                        {
                            TextRenderer.DrawText(g, (string)cell, Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                        }
                        if (GridLines == BetterListViewGridLines.Horizontal || GridLines == BetterListViewGridLines.Both)
                        {
                            g.DrawLine(grid, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                        }
                        if (GridLines == BetterListViewGridLines.Vertical || GridLines == BetterListViewGridLines.Both)
                        {
                            g.DrawLine(grid, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                        }
                    }
                    x += column.Width;
                }
            }
            if (borderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }
    }
}
