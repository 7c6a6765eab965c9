/*
 * Paints a FormChartControl holding two bar points into a bitmap through DrawToBitmap and expects
 * one red column run per bar.
 */
using System.Drawing;
using JalriVia;
using Xunit;

public class FormChartControlTests
{
    [Fact]
    public void FormChartControlPaintsItsChart()
    {
        using (var control = new FormChartControl { Size = new Size(300, 200) })
        using (var bitmap = new Bitmap(300, 200))
        {
            control.Series[0].Type = ChartType.Bar;
            control.Series[0].Data.Add(new DataPoint(3, "Mon"));
            control.Series[0].Data.Add(new DataPoint(5, "Tue"));
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 200));
            Assert.Equal(2, ChartTests.ColumnRuns(bitmap, ChartTests.Red).Count);
        }
    }
}
