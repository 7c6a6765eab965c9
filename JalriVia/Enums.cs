/*
 * Enumerations for chart options. WebChartControl passes ColorPalette, Theme and VerticalAlign
 * values unchanged to its ChartEngine; the rest name chart types, positions, horizontal alignment
 * and coordinate systems.
 */
namespace JalriVia
{
	public enum ColorPalette {Default,Warm,Greyscale,Pastel,Custom}

	public enum Position { Top,Bottom,Left,Right,TopLeft,TopRight,BottomLeft,BottomRight,Custom}

	public enum HorizontalAlign {Left,Center,Right}

	public enum VerticalAlign {Bottom, Middle, Top}

	public enum Theme {Default,GrayScale,Blues,Greens,Oranges,Black}

	public enum ChartType{Bar,StackedBar,Line,SmoothLine,NullLine, NullSmoothLine, Area,SmoothArea,StackedArea,RangeArea,SmoothRangeArea,SmoothStackedArea,Pie}

	public enum CoordinateSystem { Custom, Cartesian }
}
