using System;
using System.Drawing;
using System.Globalization;

namespace JalriVia.Charts
{
	/// <summary>
	/// Each point a slice of a circle, its angle its share of the series total, starting at the
	/// top and going clockwise. Drawn on EmptyCanvas; several pie series share the rectangle side
	/// by side. A point without a style of its own takes the chart's default style of its index,
	/// which the legend then lists.
	/// </summary>
	public class Pie : BaseChart
	{
		public Pie(ChartEngine chart, Series series) : base(chart, series) {}

		public override CoordinateSystem CoordinateSystem { get { return CoordinateSystem.Custom; } }

		/// <summary>
		/// A slice can't have a negative size.
		/// </summary>
		public override void Validate(DataPoint point)
		{
			if(point != null && !point.IsNull && point.Value < 0)
				throw new ArgumentException(Globals.StringManager.GetString("pieValueCanNotBeNegative", CultureInfo.CurrentUICulture));
		}

		protected override void DrawData(Graphics g, Rectangle rect)
		{
			int count = 0, position = 0;
			foreach(Series other in Chart.Series)
			{
				if(other == Series)
					position = count;
				count++;
			}
			int width = rect.Width / count;
			int diameter = Math.Min(width, rect.Height) - 2 * Chart.Padding;
			if(diameter <= 0 || Series.Total <= 0)
				return;
			Rectangle circle = new Rectangle(rect.Left + position * width + (width - diameter) / 2, rect.Top + (rect.Height - diameter) / 2, diameter, diameter);

			float angle = -90;
			for(int i = 0; i < Series.Data.Count; i++)
			{
				DataPoint point = Series.Data[i];
				if(point.IsNull)
					continue;
				if(point.Style == Series.Style)
					point.Style = new Style(Chart.CanvasStyle, Chart.DefaultSeriesStyles[i % Chart.DefaultSeriesStyles.Length]);
				float sweep = (float)(point.Value / Series.Total * 360);
				Style style = StyleOf(point);
				using(Brush brush = style.CreateBrush(g, circle))
					g.FillPie(brush, circle, angle, sweep);
				using(Pen pen = style.CreatePen(g))
					g.DrawPie(pen, circle, angle, sweep);
				double middle = (angle + sweep / 2) * Math.PI / 180;
				AddLabelAnchor(new PointF(circle.Left + diameter / 2f + (float)Math.Cos(middle) * diameter / 3f,
					circle.Top + diameter / 2f + (float)Math.Sin(middle) * diameter / 3f), point);
				angle += sweep;
			}
		}
	}
}
