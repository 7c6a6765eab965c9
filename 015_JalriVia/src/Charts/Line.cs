using System;
using System.Collections;
using System.Drawing;

namespace JalriVia.Charts
{
	/// <summary>
	/// A line through the points at the centres of their slots; a null point breaks the line.
	/// </summary>
	public class Line : BaseChart
	{
		public Line(ChartEngine chart, Series series) : base(chart, series) {}

		public override bool RenderLegendAsSolidBrush { get { return true; } }

		protected override void DrawData(Graphics g, Rectangle rect)
		{
			ArrayList run = new ArrayList();
			for(int i = 0; i < Series.Data.Count; i++)
			{
				DataPoint point = Series.Data[i];
				if(point.IsNull)
				{
					DrawRun(g, run);
					run.Clear();
					continue;
				}
				PointF at = new PointF(SlotCenter(rect, i), ValueToY(rect, point.Value));
				run.Add(at);
				AddLabelAnchor(at, point);
			}
			DrawRun(g, run);
		}

		protected void DrawRun(Graphics g, ArrayList run)
		{
			if(run.Count < 2)
				return;
			using(Pen pen = StyleOf(Series.Data[0]).CreatePen(g))
				g.DrawLines(pen, (PointF[])run.ToArray(typeof(PointF)));
		}
	}
}
