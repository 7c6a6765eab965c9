/*
 * Fills the band between the upper and lower edges of each run that Line.DrawData collects, and
 * varies only those edges: the plain area keeps Line's baseline, the stacked areas stand on the
 * earlier series of their type, and the range areas drop to Value2. The Smooth subclasses only
 * turn both edges into curves; the stacked and range ones also widen the axis range so the whole
 * band fits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia.Charts
{
	/// <summary>
	/// The line filled down to zero; the stacked and range areas fill between other edges.
	/// </summary>
	public class Area : Line
	{
		public Area(ChartEngine chart, Series series) : base(chart, series) {}

		/// <summary>
		/// Overrides Line's true, so the legend swatch shows the fill.
		/// </summary>
		public override bool RenderLegendAsSolidBrush { get { return false; } }

		protected override void DrawRun(Graphics g, PointF[] highs, PointF[] lows)
		{
			if(highs.Length < 2)
				return;
			// The lower edge is walked right to left so the path runs along the top and back along
			// the bottom into one closed outline; the reversal is in place on the array Line built
			// for this run.
			Array.Reverse(lows);
			using(GraphicsPath path = new GraphicsPath())
			{
				AddEdge(path, highs);
				AddEdge(path, lows);
				path.CloseFigure();
				// The whole run takes the first point's style, or the shadow style during the
				// shadow pass.
				Style style = StyleOf(Series.Data[0]);
				using(Brush brush = style.CreateBrush(g, Rectangle.Round(path.GetBounds())))
					g.FillPath(brush, path);
				using(Pen pen = style.CreatePen(g))
					g.DrawPath(pen, path);
			}
		}
	}

	public class SmoothArea : Area
	{
		public SmoothArea(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool Smooth { get { return true; } }
	}

	/// <summary>
	/// Each point stands on the points of the earlier series of the same type at its slot.
	/// </summary>
	public class StackedArea : Area
	{
		public StackedArea(ChartEngine chart, Series series) : base(chart, series) {}
		/// <summary>
		/// Example: earlier series summing 3 at a slot and this point's 2 give a band from 3 to 5.
		/// </summary>
		protected override double High(int index, DataPoint point) { return StackBelow(index) + point.Value; }
		protected override double Low(int index, DataPoint point) { return StackBelow(index); }
		internal override void GetValueRange(ref double min, ref double max) { GetStackedRange(ref min, ref max); }
	}

	public class SmoothStackedArea : StackedArea
	{
		public SmoothStackedArea(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool Smooth { get { return true; } }
	}

	/// <summary>
	/// The band between each point's Value and Value2.
	/// </summary>
	public class RangeArea : Area
	{
		public RangeArea(ChartEngine chart, Series series) : base(chart, series) {}
		protected override double Low(int index, DataPoint point) { return point.Value2; }

		internal override void GetValueRange(ref double min, ref double max)
		{
			foreach(DataPoint point in Series.Data)
			{
				if(point.IsNull)
					continue;
				min = Math.Min(min, Math.Min(point.Value, point.Value2));
				max = Math.Max(max, Math.Max(point.Value, point.Value2));
			}
		}
	}

	public class SmoothRangeArea : RangeArea
	{
		public SmoothRangeArea(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool Smooth { get { return true; } }
	}
}
