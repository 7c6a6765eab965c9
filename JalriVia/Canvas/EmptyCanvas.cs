using System.Drawing;

namespace JalriVia.Canvas
{
	/// <summary>
	/// The canvas of CoordinateSystem.Custom: no axes, each series uses the whole rectangle.
	/// </summary>
	public class EmptyCanvas : BaseCanvas
	{
		public override void Draw(ChartEngine chart, Graphics g, Rectangle rect)
		{
			DrawSeries(chart, g, rect);
		}
	}
}
