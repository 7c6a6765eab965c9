using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia.Canvas
{
	/// <summary>
	/// The surface the series of one coordinate system are drawn on; ChartEngine.Draw picks it.
	/// </summary>
	public abstract class BaseCanvas
	{
		public abstract void Draw(ChartEngine chart, Graphics g, Rectangle rect);

		/// <summary>
		/// Draws every series into rect: the shadow first when the chart's Shadow is visible, then
		/// the series, then their data labels when ShowDataLabel is set.
		/// </summary>
		protected static void DrawSeries(ChartEngine chart, Graphics g, Rectangle rect)
		{
			if(chart.Shadow.Visible)
			{
				GraphicsState state = g.Save();
				g.TranslateTransform(chart.Shadow.XOffset, chart.Shadow.YOffset);
				foreach(Series series in chart.Series)
				{
					Style shadow = new Style(null, chart.Shadow.Color, chart.Shadow.Color);
					shadow.LineWidth = series.Style.LineWidth;
					series.ChartRenderer.ShadowStyle = shadow;
					series.Draw(g, rect);
					series.ChartRenderer.ShadowStyle = null;
				}
				g.Restore(state);
			}

			foreach(Series series in chart.Series)
				series.Draw(g, rect);

			if(chart.ShowDataLabel)
			{
				foreach(Series series in chart.Series)
					series.DrawLabels(g, rect);
			}
		}
	}
}
