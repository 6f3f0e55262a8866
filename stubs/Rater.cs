// Stand-in for the outside star-rating control ShaperRater.Rater, which no registry serves. It
// paints one star per caption in LabelTextItems, filled up to CurrentRating, and beside them
// LabelText; while Enabled, a click on star k sets CurrentRating to k.
namespace ShaperRater
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Rater : Control, ISupportInitialize
    {
        // Where RadiusInner is 0, the inner points take this share of the outer radius.
        private const float InnerShare = 0.4f;
        private static readonly Color FillColor = Color.Gold;

        private int currentRating;
        private string labelText = string.Empty;
        private int hoverRating;

        public event EventHandler CurrentRatingChanged;

        public Rater()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            LabelTextItems = new string[] { "1", "2", "3", "4", "5" };
            LabelAlignment = ContentAlignment.MiddleLeft;
            RadiusOuter = 10f;
            ShapeBorderEmptyColor = Color.Gray;
            ShapeColorHover = Color.Yellow;
        }

        public int CurrentRating
        {
            get { return currentRating; }
            set
            {
                if (currentRating == value)
                {
                    return;
                }
                currentRating = value;
                Invalidate();
                if (CurrentRatingChanged != null)
                {
                    CurrentRatingChanged(this, EventArgs.Empty);
                }
            }
        }

        public string LabelText
        {
            get { return labelText; }
            set
            {
                labelText = value;
                Invalidate();
            }
        }

        public string[] LabelTextItems { get; set; }

        public ContentAlignment LabelAlignment { get; set; }

        public float RadiusInner { get; set; }

        public float RadiusOuter { get; set; }

        public Color ShapeBorderEmptyColor { get; set; }

        public Color ShapeColorHover { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        private float StarWidth
        {
            get { return RadiusOuter * 2 + 2; }
        }

        private int StarAt(Point location)
        {
            int star = (int)(location.X / StarWidth) + 1;
            return star <= LabelTextItems.Length && location.Y < StarWidth ? star : 0;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int star = StarAt(e.Location);
            if (star != hoverRating)
            {
                hoverRating = star;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverRating = 0;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int star = StarAt(e.Location);
            if (Enabled && star > 0)
            {
                CurrentRating = star;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            float inner = RadiusInner > 0 ? RadiusInner : RadiusOuter * InnerShare;
            for (int star = 1; star <= LabelTextItems.Length; star++)
            {
                PointF[] points = new PointF[10];
                float centreX = (star - 0.5f) * StarWidth;
                for (int i = 0; i < points.Length; i++)
                {
                    double angle = Math.PI * i / 5 - Math.PI / 2;
                    float radius = i % 2 == 0 ? RadiusOuter : inner;
                    points[i] = new PointF(centreX + (float)(radius * Math.Cos(angle)), 1 + RadiusOuter + (float)(radius * Math.Sin(angle)));
                }
                if (star <= hoverRating || star <= currentRating)
                {
                    using (Brush brush = new SolidBrush(star <= hoverRating ? ShapeColorHover : FillColor))
                    {
                        e.Graphics.FillPolygon(brush, points);
                    }
                }
                else
                {
                    using (Pen pen = new Pen(ShapeBorderEmptyColor))
                    {
                        e.Graphics.DrawPolygon(pen, points);
                    }
                }
            }
            int stars = (int)(StarWidth * LabelTextItems.Length);
            Rectangle label = new Rectangle(stars, 0, Math.Max(0, Width - stars), Height);
            TextRenderer.DrawText(e.Graphics, labelText, Font, label, ForeColor, Flags(LabelAlignment));
        }

        private static TextFormatFlags Flags(ContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            int value = (int)alignment;
            // ContentAlignment holds rows of three: left, centre and right for top, middle and
            // bottom.
            if ((value & 0x222) != 0)
            {
                flags |= TextFormatFlags.HorizontalCenter;
            }
            else if ((value & 0x444) != 0)
            {
                flags |= TextFormatFlags.Right;
            }
            if ((value & 0x070) != 0)
            {
                flags |= TextFormatFlags.VerticalCenter;
            }
            else if ((value & 0x700) != 0)
            {
                flags |= TextFormatFlags.Bottom;
            }
            return flags;
        }
    }
}
