using System;
using System.Drawing;

namespace JalriVia.Canvas
{
	/// <summary>
	/// Plots the series over category slots along the X axis and values up the Y axis; series in
	/// AxisGroup.SecondGroup use the secondary Y axis on the right.
	/// </summary>
	public class Cartesian : BaseCanvas
	{
		public override void Draw(ChartEngine chart, Graphics g, Rectangle rect)
		{
			Axis[] yAxes = { chart.YAxis, chart.SecondaryYAxis };
			// Per group: min, max and major step, or null when no series uses the group.
			double[][] scales = new double[Series.MaxGroups][];
			for(int group = 0; group < Series.MaxGroups; group++)
			{
				double min = Double.MaxValue, max = Double.MinValue;
				bool used = false;
				foreach(Series series in chart.Series)
				{
					if((int)series.Group != group)
						continue;
					used = true;
					series.ChartRenderer.GetValueRange(ref min, ref max);
				}
				if(used)
					scales[group] = Scale(yAxes[group], min, max);
			}
			int mainGroup = scales[0] != null ? 0 : 1;

			// Room for the labels and ticks outside the plot.
			int[] labelWidths = new int[Series.MaxGroups];
			for(int group = 0; group < Series.MaxGroups; group++)
			{
				if(scales[group] == null || !yAxes[group].Visible || !yAxes[group].ShowLabels)
					continue;
				for(int i = 0; i <= TickCount(scales[group]); i++)
					labelWidths[group] = Math.Max(labelWidths[group], YLabel(chart, yAxes[group], TickValue(scales[group], i)).GetWidth(g));
			}
			int xLabelHeight = 0;
			if(chart.XAxis.Visible && chart.XAxis.ShowLabels)
			{
				for(int i = 0; i < chart.Series.MaxDataPointCount; i++)
				{
					Label label = XLabel(chart, i);
					if(label != null)
						xLabelHeight = Math.Max(xLabelHeight, label.GetHeight(g));
				}
			}
			int halfLine = chart.YAxis.Font.Height / 2;
			Rectangle plot = Rectangle.FromLTRB(
				rect.Left + labelWidths[0] + Outside(chart.YAxis) + Globals.LabelPadding,
				rect.Top + halfLine,
				rect.Right - (scales[1] != null ? labelWidths[1] + Outside(chart.SecondaryYAxis) + Globals.LabelPadding : Globals.AxisPadding),
				rect.Bottom - xLabelHeight - Outside(chart.XAxis) - Globals.LabelPadding);
			if(plot.Width <= 0 || plot.Height <= 0)
				return;

			foreach(Series series in chart.Series)
			{
				double[] scale = scales[(int)series.Group];
				series.SetAutoAxisValues(scale[0], scale[1], scale[2]);
			}

			chart.ChartStyle.DrawRect(g, plot);
			DrawGrid(chart, g, plot, yAxes[mainGroup], scales[mainGroup]);

			DrawSeries(chart, g, plot);

			DrawXAxis(chart, g, plot);
			for(int group = 0; group < Series.MaxGroups; group++)
			{
				if(scales[group] != null)
					DrawYAxis(chart, g, plot, yAxes[group], scales[group], group == 0 ? plot.Left : plot.Right, group == 0 ? -1 : 1);
			}
		}

		/// <summary>
		/// Min, max and major step of a Y axis: the fixed values where the axis has them, else
		/// from the data, taking in zero, on a step of 1, 2 or 5 times a power of ten that gives
		/// at most Globals.MaxYTicks ticks.
		/// </summary>
		static double[] Scale(Axis axis, double dataMin, double dataMax)
		{
			// No points: the axes still show 0 to 1.
			if(dataMin > dataMax)
			{
				dataMin = 0;
				dataMax = 0;
			}
			double min = axis.AutoScaleMin ? Math.Min(0, dataMin) : axis.Min;
			double max = axis.AutoScaleMax ? Math.Max(0, dataMax) : axis.Max;
			if(max <= min)
				max = min + 1;
			double step = axis.AutoScaleStep ? NiceStep((max - min) / (Globals.MaxYTicks - 1)) : axis.MajorTickStep;
			while(true)
			{
				double lo = axis.AutoScaleMin ? Math.Floor(min / step) * step : min;
				double hi = axis.AutoScaleMax ? Math.Ceiling(max / step) * step : max;
				if((hi - lo) / step <= Globals.MaxYTicks - 1 + 1e-9)
					return new double[] { lo, hi, step };
				step = NiceStep(step * 1.01);
			}
		}

		static double NiceStep(double raw)
		{
			double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			foreach(double factor in new double[] { 1, 2, 5, 10 })
			{
				if(factor * power >= raw - 1e-12 * power)
					return factor * power;
			}
			return 10 * power;
		}

		static int TickCount(double[] scale)
		{
			return (int)Math.Floor((scale[1] - scale[0]) / scale[2] + 1e-9);
		}

		static double TickValue(double[] scale, int i)
		{
			return scale[0] + i * scale[2];
		}

		static float ToY(Rectangle plot, double[] scale, double value)
		{
			return plot.Bottom - (float)((value - scale[0]) / (scale[1] - scale[0]) * plot.Height);
		}

		/// <summary>
		/// How far ticks reach outside the plot: half a Cross, a whole Line.
		/// </summary>
		static int Outside(Axis axis)
		{
			if(!axis.Visible || !axis.ShowMajorTicks)
				return 0;
			return axis.TickMark == Axis.TickMarkType.Cross ? axis.MajorTickLength / 2 : axis.MajorTickLength;
		}

		/// <summary>
		/// The minor step: a fifth or a half of the major step, whichever leaves
		/// Globals.MinMinorYTickSpacing pixels between ticks; the axis' own step when it has one.
		/// </summary>
		static double MinorStep(Axis axis, Rectangle plot, double[] scale)
		{
			if(!axis.AutoScaleStep)
				return axis.MinorTickStep;
			double pixelsPerUnit = plot.Height / (scale[1] - scale[0]);
			foreach(double part in new double[] { 5, 2 })
			{
				if(scale[2] / part * pixelsPerUnit >= Globals.MinMinorYTickSpacing)
					return scale[2] / part;
			}
			return 0;
		}

		static void DrawGrid(ChartEngine chart, Graphics g, Rectangle plot, Axis axis, double[] scale)
		{
			double minor = MinorStep(axis, plot, scale);
			if(axis.ShowMinorLines && minor > 0)
			{
				using(Pen pen = new Pen(axis.MinorLineColor))
					for(double v = scale[0]; v <= scale[1] + 1e-9; v += minor)
						g.DrawLine(pen, plot.Left, ToY(plot, scale, v), plot.Right, ToY(plot, scale, v));
			}
			if(axis.ShowMajorLines)
			{
				using(Pen pen = new Pen(axis.MajorLineColor))
					for(int i = 0; i <= TickCount(scale); i++)
						g.DrawLine(pen, plot.Left, ToY(plot, scale, TickValue(scale, i)), plot.Right, ToY(plot, scale, TickValue(scale, i)));
			}
			int slots = chart.Series.MaxDataPointCount;
			if(chart.XAxis.ShowMajorLines && slots > 0 && (float)plot.Width / slots >= Globals.MinMajorXTickSpacing)
			{
				using(Pen pen = new Pen(chart.XAxis.MajorLineColor))
					for(int i = 1; i < slots; i++)
						g.DrawLine(pen, plot.Left + i * (float)plot.Width / slots, plot.Top, plot.Left + i * (float)plot.Width / slots, plot.Bottom);
			}
		}

		/// <summary>
		/// A tick across (Cross) or outside (Line) the axis line at "at"; side is the outward
		/// direction on screen, -1 or +1.
		/// </summary>
		static void DrawTick(Graphics g, Pen pen, Axis axis, int length, bool vertical, float along, float at, int side)
		{
			float inner = axis.TickMark == Axis.TickMarkType.Cross ? length / 2f : 0;
			float outer = length - inner;
			if(vertical)
				g.DrawLine(pen, at - side * inner, along, at + side * outer, along);
			else
				g.DrawLine(pen, along, at - side * inner, along, at + side * outer);
		}

		static void DrawYAxis(ChartEngine chart, Graphics g, Rectangle plot, Axis axis, double[] scale, int x, int side)
		{
			if(!axis.Visible)
				return;
			using(Pen pen = new Pen(axis.AxisColor, axis.AxisWidth))
				g.DrawLine(pen, x, plot.Top, x, plot.Bottom);
			double minor = MinorStep(axis, plot, scale);
			if(axis.ShowMinorTicks && minor > 0)
			{
				using(Pen pen = new Pen(axis.MinorTickColor))
					for(double v = scale[0]; v <= scale[1] + 1e-9; v += minor)
						DrawTick(g, pen, axis, axis.MinorTickLength, true, ToY(plot, scale, v), x, side);
			}
			for(int i = 0; i <= TickCount(scale); i++)
			{
				float y = ToY(plot, scale, TickValue(scale, i));
				if(axis.ShowMajorTicks)
				{
					using(Pen pen = new Pen(axis.MajorTickColor))
						DrawTick(g, pen, axis, axis.MajorTickLength, true, y, x, side);
				}
				if(axis.ShowLabels)
				{
					Label label = YLabel(chart, axis, TickValue(scale, i));
					label.HorizontalAlign = side < 0 ? HorizontalAlign.Right : HorizontalAlign.Left;
					label.Position = new PointF(x + side * (Outside(axis) + Globals.LabelPadding), y);
					label.Draw(g);
				}
			}
		}

		static void DrawXAxis(ChartEngine chart, Graphics g, Rectangle plot)
		{
			Axis axis = chart.XAxis;
			if(!axis.Visible)
				return;
			using(Pen pen = new Pen(axis.AxisColor, axis.AxisWidth))
				g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			int slots = chart.Series.MaxDataPointCount;
			if(slots == 0)
				return;
			float slot = (float)plot.Width / slots;
			if(axis.ShowMajorTicks && slot >= Globals.MinMajorXTickSpacing)
			{
				using(Pen pen = new Pen(axis.MajorTickColor))
					for(int i = 0; i <= slots; i++)
						DrawTick(g, pen, axis, axis.MajorTickLength, false, plot.Left + i * slot, plot.Bottom, 1);
			}
			if(!axis.ShowLabels)
				return;
			for(int i = 0; i < slots; i++)
			{
				Label label = XLabel(chart, i);
				if(label == null)
					continue;
				label.Position = new PointF(plot.Left + (i + 0.5f) * slot, plot.Bottom + Outside(axis) + Globals.LabelPadding);
				label.Draw(g);
			}
		}

		static Label YLabel(ChartEngine chart, Axis axis, double value)
		{
			Label label = new Label(chart.GetYLabel(axis, value));
			label.Font = axis.Font;
			label.Color = axis.LabelColor;
			label.VerticalAlign = VerticalAlign.Middle;
			return label;
		}

		/// <summary>
		/// The label of slot i, from the first series with a labelled point there; turned a quarter turn,
		/// reading upwards, when the axis has RotateLabels.
		/// </summary>
		static Label XLabel(ChartEngine chart, int index)
		{
			foreach(Series series in chart.Series)
			{
				if(index >= series.Data.Count)
					continue;
				string text = chart.GetXLabel(chart.XAxis, series.Data[index]);
				if(text == null)
					continue;
				Label label = new Label(text);
				label.Font = chart.XAxis.Font;
				label.Color = chart.XAxis.LabelColor;
				if(chart.XAxis.RotateLabels)
				{
					label.Angle = -90;
					label.HorizontalAlign = HorizontalAlign.Right;
					label.VerticalAlign = VerticalAlign.Middle;
				}
				else
				{
					label.HorizontalAlign = HorizontalAlign.Center;
					label.VerticalAlign = VerticalAlign.Top;
				}
				return label;
			}
			return null;
		}
	}
}
