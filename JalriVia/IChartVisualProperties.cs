/*
 * Contract for a chart's visual settings. Themes are applied from XML text or a stream, and
 * palettes are given as one color array or as separate line and fill arrays. Style, axis, legend,
 * header and shadow objects are read-only and changed in place, while layout and data-label values
 * can be set. WebChartControl implements each member by forwarding to its ChartEngine.
 */
using System.Drawing;
using System.IO;

namespace JalriVia
{
	public interface IChartVisualProperties
	{
		#region Public Methods

		void ApplyCustomTheme(string xml);
		void ApplyCustomTheme(Stream xmlStream);
		void SetCustomColorPalette(System.Drawing.Color[] colors);
		void SetCustomColorPalette(System.Drawing.Color[] lineColors,System.Drawing.Color[] fillColors);

		#endregion

		#region Public Properties

		string LabelColumnName {get;set;}
		Style CanvasStyle {get;}
		Style AxisStyle {get;}
		Style ChartStyle {get;}
		Style DataLabelStyle {get;}
		Axis XAxis {get;}
		Axis YAxis {get;}
		Axis SecondaryYAxis {get;}
		Legend Legend {get;}
		Header Header {get;}
		System.Drawing.Rectangle CustomRectangle {get;set;}
		int Padding {get;set;}
		float BarWidth{get;set;}
		VerticalAlign DataLabelAlignment {get;set;}
		string DataLabelFormat {get;set;}
		bool DataPointsUseSeriesColors {get;set;}
		Shadow Shadow{get;}
		ColorPalette ColorPalette {get;set;}
		Theme Theme {get;set;}

		#endregion
	}
}
