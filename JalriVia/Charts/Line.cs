using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia.Charts
{
	/// <summary>
	/// A line through the points at the centres of their slots; a null point breaks the line.
	/// The line and area charts share this walk over the points: each run of points is drawn
	/// between its upper values (High) and lower values (Low).
	/// </summary>
	public class Line : BaseChart
	{
		public Line(ChartEngine chart, Series series) : base(chart, series) {}

		public override bool RenderLegendAsSolidBrush { get { return true; } }

		/// <summary>
		/// A curve through the points rather than straight segments.
		/// </summary>
		protected virtual bool Smooth { get { return false; } }

		/// <summary>
		/// Null points are passed over and the line joins their neighbours.
		/// </summary>
		protected virtual bool BridgeNulls { get { return false; } }

		protected virtual double High(int index, DataPoint point) { return point.Value; }

		protected virtual double Low(int index, DataPoint point)
		{
			return Math.Max(Series.AxisMinValue, Math.Min(0, Series.AxisMaxValue));
		}

		protected override void DrawData(Graphics g, Rectangle rect)
		{
			ArrayList highs = new ArrayList(), lows = new ArrayList();
			for(int i = 0; i < Series.Data.Count; i++)
			{
				DataPoint point = Series.Data[i];
				if(point.IsNull)
				{
					if(!BridgeNulls)
					{
						DrawRun(g, (PointF[])highs.ToArray(typeof(PointF)), (PointF[])lows.ToArray(typeof(PointF)));
						highs.Clear();
						lows.Clear();
					}
					continue;
				}
				float x = SlotCenter(rect, i);
				PointF high = new PointF(x, ValueToY(rect, High(i, point)));
				highs.Add(high);
				lows.Add(new PointF(x, ValueToY(rect, Low(i, point))));
				AddLabelAnchor(high, point);
			}
			DrawRun(g, (PointF[])highs.ToArray(typeof(PointF)), (PointF[])lows.ToArray(typeof(PointF)));
		}

		protected virtual void DrawRun(Graphics g, PointF[] highs, PointF[] lows)
		{
			if(highs.Length < 2)
				return;
			using(GraphicsPath path = new GraphicsPath())
			using(Pen pen = StyleOf(Series.Data[0]).CreatePen(g))
			{
				AddEdge(path, highs);
				g.DrawPath(pen, path);
			}
		}

		/// <summary>
		/// Adds one edge of a run to the path: a curve when Smooth, else straight segments.
		/// </summary>
		protected void AddEdge(GraphicsPath path, PointF[] points)
		{
			if(Smooth)
				path.AddCurve(points);
			else
				path.AddLines(points);
		}
	}

	public class SmoothLine : Line
	{
		public SmoothLine(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool Smooth { get { return true; } }
	}

	public class NullLine : Line
	{
		public NullLine(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool BridgeNulls { get { return true; } }
	}

	public class NullSmoothLine : Line
	{
		public NullSmoothLine(ChartEngine chart, Series series) : base(chart, series) {}
		protected override bool Smooth { get { return true; } }
		protected override bool BridgeNulls { get { return true; } }
	}
}
