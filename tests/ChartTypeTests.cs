/*
 * Renders charts of each ChartType into bitmaps with the ChartTests helpers and checks geometry by
 * pixel colour: where a series' colour shows in a column, how tall it runs, and which slice covers
 * a pie point. Chart builds one series per value array, and the assertions expect series 0 in Red
 * and series 1 in Green. The pie and data-binding cases also check the error messages and that
 * every type draws from a bound DataSet.
 */
using System;
using System.Data;
using System.Drawing;
using JalriVia;
using Xunit;
using static ChartTests;

public class ChartTypeTests
{
    /// <summary>
    /// Colour the third pie slice is expected to be drawn in.
    /// </summary>
    static readonly Color Blue = Color.FromArgb(0, 0, 255);

    /// <summary>
    /// Each array fills the series of the same index, and a null becomes an empty DataPoint, so {2,
    /// 2, null, 2, 2} gives five points with a gap in the middle.
    /// </summary>
    static ChartEngine Chart(ChartType type, params double?[][] series)
    {
        var chart = new ChartEngine();
        for (int s = 0; s < series.Length; s++)
        {
            chart.Series[s].Type = type;
            foreach (double? v in series[s])
                chart.Series[s].Data.Add(v.HasValue ? new DataPoint(v.Value, 1) : new DataPoint());
        }
        return chart;
    }

    [Fact]
    public void LinesBreakOrBridgeNullsAndSmoothLinesCurve()
    {
        double?[] values = { 2, 2, null, 2, 2 };
        using (Bitmap line = Render(Chart(ChartType.Line, values)))
        using (Bitmap bridged = Render(Chart(ChartType.NullLine, values)))
        using (Bitmap smooth = Render(Chart(ChartType.NullSmoothLine, values)))
        {
            var runs = ColumnRuns(line, Red);
            Assert.Equal(2, runs.Count);
            // Halfway between the start of the first run and the end of the second, which with
            // five evenly spaced points falls on the null; runs [20,100] and [180,260] give 140.
            int middle = (runs[0][0] + runs[1][1]) / 2;
            // A plain line breaks at the null, so this column is expected to hold no red, reported
            // here as -1.
            Assert.Equal(-1, Extent(line, middle, Red)[0]);
            // All values are 2, so the bridged line must stay within a pixel of the plain line's
            // height two columns into its first run.
            Assert.InRange(Extent(bridged, middle, Red)[0], Extent(line, runs[0][0] + 2, Red)[0] - 1, Extent(line, runs[0][0] + 2, Red)[0] + 1);
            Assert.NotEqual(-1, Extent(smooth, middle, Red)[0]);
        }
        using (Bitmap straight = Render(Chart(ChartType.Line, new double?[] { 0, 4, 0 })))
        using (Bitmap curve = Render(Chart(ChartType.SmoothLine, new double?[] { 0, 4, 0 })))
        {
            var run = ColumnRuns(straight, Red)[0];
            // Three eighths along the run, between the start and the peak; a run of [40,240] gives
            // 115.
            int quarter = run[0] + (run[1] - run[0]) * 3 / 8;
            Assert.True(Extent(curve, quarter, Red)[0] < Extent(straight, quarter, Red)[0] - 2, "the curve bulges above the straight line");
        }
    }

    [Fact]
    public void AreasFillDownToZeroOrBetweenValues()
    {
        using (Bitmap area = Render(Chart(ChartType.Area, new double?[] { 3, 3 })))
        {
            var chart = new ChartEngine();
            chart.Series[0].Type = ChartType.SmoothRangeArea;
            chart.Series[0].Data.Add(new DataPoint(3, 1));
            chart.Series[0].Data.Add(new DataPoint(3, 1));
            using (Bitmap range = Render(chart))
            {
                var run = ColumnRuns(area, Red)[0];
                int x = run[0] + (run[1] - run[0]) / 4;
                int[] full = Extent(area, x, Red), band = Extent(range, x, Red);
                Assert.InRange(band[0], full[0] - 1, full[0] + 1);
                int fullHeight = full[1] - full[0], bandHeight = band[1] - band[0];
                // Both points carry 3 and 1, so the band should cover two of the three units the
                // area fills from 3 down to 0; a 90-pixel area expects a 60-pixel band, give or
                // take 3.
                Assert.True(Math.Abs(bandHeight - fullHeight * 2 / 3) <= 3, fullHeight + " " + bandHeight + " " + string.Join(",", full) + " " + string.Join(",", band));
            }
        }
    }

    [Fact]
    public void StackedSeriesStandOnTheEarlierOnes()
    {
        foreach (ChartType type in new[] { ChartType.StackedBar, ChartType.StackedArea, ChartType.SmoothStackedArea })
        {
            using (Bitmap b = Render(Chart(type, new double?[] { 2, 2 }, new double?[] { 2, 2 })))
            {
                var run = ColumnRuns(b, Red)[0];
                int x = run[0] + (run[1] - run[0]) / 4;
                int[] below = Extent(b, x, Red), above = Extent(b, x, Green);
                // The green series' bottom must meet the red series' top within a few pixels, so
                // it sits on top of it.
                Assert.True(above[1] >= below[0] - 3 && above[1] <= below[0] + 1, type + " " + string.Join(",", above) + " " + string.Join(",", below));
                Assert.True(Math.Abs((above[1] - above[0]) - (below[1] - below[0])) <= 6, type + " " + string.Join(",", above) + " " + string.Join(",", below));
            }
        }
    }

    [Fact]
    public void PieSlicesShareTheCircleAndRejectNegativeValues()
    {
        var chart = Chart(ChartType.Pie, new double?[] { 1, 1, 2 });
        Assert.Equal(CoordinateSystem.Custom, chart.Series[0].CoordinateSystem);
        using (Bitmap b = Render(chart))
        {
            // The circle: 160 across, centred at (150, 100) in 300 x 200 with padding 10.
            Assert.True(Same(Red, b.GetPixel(150 + 40, 100 - 40)));
            Assert.True(Same(Green, b.GetPixel(150 + 40, 100 + 40)));
            // Values 1, 1 and 2 split the circle into a quarter, a quarter and a half, so the half
            // slice covers the left of the centre.
            Assert.True(Same(Blue, b.GetPixel(150 - 40, 100)));
        }
        var negative = Assert.Throws<ArgumentException>(() => chart.Series[0].Data.Add(new DataPoint(-1)));
        Assert.Equal(Message("pieValueCanNotBeNegative"), negative.Message);

        // The pie series uses the custom coordinate system, so a Bar type in a second series, even
        // one with no points, makes rendering fail.
        chart.Series[1].Type = ChartType.Bar;
        var mixed = Assert.Throws<InvalidOperationException>(() => Render(chart));
        Assert.Equal(Message("unableToMixChartsWithDifferentCoordinateSystems"), mixed.Message);
    }

    [Fact]
    public void EveryTypeDrawsFromADataSet()
    {
        var table = new DataTable("Every");
        table.Columns.Add("Label", typeof(string));
        table.Columns.Add("Low", typeof(double));
        table.Columns.Add("High", typeof(double));
        table.Rows.Add("a", 1.0, 3.0);
        table.Rows.Add("b", 2.0, 4.0);
        table.Rows.Add("c", 1.0, 2.0);
        var ds = new DataSet();
        ds.Tables.Add(table);
        // Every enum value is bound to the same three rows, with Low as the first value and High
        // as the second, and must draw some red.
        foreach (ChartType type in Enum.GetValues(typeof(ChartType)))
        {
            var chart = new ChartEngine { DataSource = ds, LabelColumnName = "Label" };
            chart.Series[0].Type = type;
            chart.Series[0].DataProviderColumnNames.Value = "Low";
            chart.Series[0].DataProviderColumnNames.Value2 = "High";
            chart.DataBind();
            using (Bitmap b = Render(chart))
                Assert.True(ColumnRuns(b, Red).Count > 0, type.ToString());
        }
    }
}
