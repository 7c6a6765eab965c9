using System;
using System.Collections;
using System.Drawing;

namespace JalriVia
{
	/// <summary>
	/// Base of the renderers in JalriVia.Charts. Series.CreateChart makes one per series through
	/// the public (ChartEngine, Series) constructor. A Cartesian renderer maps values onto the
	/// series' axis range, which the canvas sets through Series.SetAutoAxisValues before drawing.
	/// </summary>
	public abstract class BaseChart
	{
		private ChartEngine _chart;
		private Series _series;
		private ArrayList _labelAnchors = new ArrayList();
		private Style _shadowStyle;

		public BaseChart(ChartEngine chart, Series series)
		{
			_chart = chart;
			_series = series;
		}

		protected ChartEngine Chart { get { return _chart; } }
		protected Series Series { get { return _series; } }

		public virtual CoordinateSystem CoordinateSystem { get { return CoordinateSystem.Cartesian; } }

		/// <summary>
		/// Line charts show their legend swatch in the line colour; filled charts use the fill.
		/// </summary>
		public virtual bool RenderLegendAsSolidBrush { get { return false; } }

		/// <summary>
		/// Called for each point as it is added; a chart type that can't draw a point throws.
		/// </summary>
		public virtual void Validate(DataPoint point) {}

		public void Draw(Graphics g, Rectangle rect)
		{
			_labelAnchors.Clear();
			DrawData(g, rect);
		}

		protected abstract void DrawData(Graphics g, Rectangle rect);

		/// <summary>
		/// Draws each point's value, formatted with DataLabelFormat, at the places the last Draw
		/// recorded.
		/// </summary>
		public virtual void DrawLabels(Graphics g, Rectangle rect)
		{
			foreach(object[] anchor in _labelAnchors)
			{
				PointF at = (PointF)anchor[0];
				DataPoint point = (DataPoint)anchor[1];
				Label label = new Label(_chart.DataLabelStyle, point.Value.ToString(_chart.DataLabelFormat));
				label.HorizontalAlign = HorizontalAlign.Center;
				switch(_chart.DataLabelAlignment)
				{
					case VerticalAlign.Top:
						label.VerticalAlign = VerticalAlign.Bottom;
						at.Y -= Globals.DataLabelSpacing;
						break;
					case VerticalAlign.Bottom:
						label.VerticalAlign = VerticalAlign.Top;
						at.Y += Globals.DataLabelSpacing;
						break;
					default:
						label.VerticalAlign = VerticalAlign.Middle;
						break;
				}
				label.Position = at;
				label.Draw(g);
			}
		}

		/// <summary>
		/// Widens min and max to the values this series needs on its axis.
		/// </summary>
		internal virtual void GetValueRange(ref double min, ref double max)
		{
			foreach(DataPoint point in _series.Data)
			{
				if(point.IsNull)
					continue;
				min = Math.Min(min, point.Value);
				max = Math.Max(max, point.Value);
			}
		}

		/// <summary>
		/// The sum at a slot of the earlier series of this one's type and axis group.
		/// </summary>
		protected double StackBelow(int index)
		{
			double sum = 0;
			foreach(Series series in _chart.Series)
			{
				if(series == _series)
					break;
				if(series.Type == _series.Type && series.Group == _series.Group && index < series.Data.Count && !series.Data[index].IsNull)
					sum += series.Data[index].Value;
			}
			return sum;
		}

		protected void GetStackedRange(ref double min, ref double max)
		{
			for(int i = 0; i < _series.Data.Count; i++)
			{
				if(_series.Data[i].IsNull)
					continue;
				double below = StackBelow(i);
				min = Math.Min(min, Math.Min(below, below + _series.Data[i].Value));
				max = Math.Max(max, Math.Max(below, below + _series.Data[i].Value));
			}
		}

		/// <summary>
		/// While set, the chart paints with this style instead of its own (the shadow pass).
		/// </summary>
		internal Style ShadowStyle
		{
			get { return _shadowStyle; }
			set { _shadowStyle = value; }
		}

		protected Style StyleOf(DataPoint point)
		{
			return _shadowStyle != null ? _shadowStyle : point.Style;
		}

		protected void AddLabelAnchor(PointF at, DataPoint point)
		{
			_labelAnchors.Add(new object[] { at, point });
		}

		protected float SlotWidth(Rectangle rect)
		{
			return (float)rect.Width / Math.Max(1, _chart.Series.MaxDataPointCount);
		}

		protected float SlotCenter(Rectangle rect, int index)
		{
			return rect.Left + (index + 0.5f) * SlotWidth(rect);
		}

		protected float ValueToY(Rectangle rect, double value)
		{
			return rect.Bottom - (float)((value - _series.AxisMinValue) / _series.AxisRange * rect.Height);
		}

		/// <summary>
		/// The y of zero, or of the axis end nearest to it.
		/// </summary>
		protected float BaselineY(Rectangle rect)
		{
			return ValueToY(rect, Math.Max(_series.AxisMinValue, Math.Min(0, _series.AxisMaxValue)));
		}
	}
}
