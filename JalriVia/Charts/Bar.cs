using System;
using System.Drawing;

namespace JalriVia.Charts
{
	/// <summary>
	/// Vertical bars from zero to each value. The Bar series of a chart stand side by side in each
	/// slot, together BarWidth of its width.
	/// </summary>
	public class Bar : BaseChart
	{
		public Bar(ChartEngine chart, Series series) : base(chart, series) {}

		protected override void DrawData(Graphics g, Rectangle rect)
		{
			int count = 0, position = 0;
			foreach(Series other in Chart.Series)
			{
				if(other.Type != ChartType.Bar)
					continue;
				if(other == Series)
					position = count;
				count++;
			}
			float slot = SlotWidth(rect);
			float width = slot * Chart.BarWidth / count;
			float baseline = BaselineY(rect);
			for(int i = 0; i < Series.Data.Count; i++)
			{
				DataPoint point = Series.Data[i];
				if(point.IsNull)
					continue;
				float left = rect.Left + i * slot + slot * (1 - Chart.BarWidth) / 2 + position * width;
				float y = ValueToY(rect, point.Value);
				DrawBar(g, point, RectangleF.FromLTRB(left, Math.Min(y, baseline), left + width, Math.Max(y, baseline)));
				AddLabelAnchor(new PointF(left + width / 2, y), point);
			}
		}

		protected void DrawBar(Graphics g, DataPoint point, RectangleF bar)
		{
			Rectangle r = Rectangle.Round(bar);
			if(r.Width < 1 || r.Height < 1)
				return;
			Style style = StyleOf(point);
			style.DrawBackground(g, r);
			using(Pen pen = style.CreatePen(g))
				g.DrawRectangle(pen, r);
		}
	}

	/// <summary>
	/// One bar per slot, BarWidth of it; each series' bar stands on those of the earlier
	/// StackedBar series.
	/// </summary>
	public class StackedBar : Bar
	{
		public StackedBar(ChartEngine chart, Series series) : base(chart, series) {}

		internal override void GetValueRange(ref double min, ref double max) { GetStackedRange(ref min, ref max); }

		protected override void DrawData(Graphics g, Rectangle rect)
		{
			float slot = SlotWidth(rect);
			for(int i = 0; i < Series.Data.Count; i++)
			{
				DataPoint point = Series.Data[i];
				if(point.IsNull)
					continue;
				float left = rect.Left + i * slot + slot * (1 - Chart.BarWidth) / 2;
				float low = ValueToY(rect, StackBelow(i)), high = ValueToY(rect, StackBelow(i) + point.Value);
				DrawBar(g, point, RectangleF.FromLTRB(left, Math.Min(low, high), left + slot * Chart.BarWidth, Math.Max(low, high)));
				AddLabelAnchor(new PointF(left + slot * Chart.BarWidth / 2, high), point);
			}
		}
	}
}
