/*
 * Checks the library end to end by rendering charts into bitmaps and reading pixel colours, plus
 * direct calls on binding, themes, labels and palettes. Render draws a ChartEngine into a fresh
 * bitmap; Same, Runs, ColumnRuns and Extent then locate a colour, so assertions compare positions
 * and sizes within a few pixels rather than exact images. Error checks compare exception messages
 * with the library's resource strings read through Message.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using JalriVia;
using Xunit;

public class ChartTests
{
    /// <summary>
    /// The pixel colours the assertions expect for the first and second series under default
    /// settings.
    /// </summary>
    public static readonly Color Red = Color.FromArgb(255, 0, 0);
    public static readonly Color Green = Color.FromArgb(0x30, 0xb0, 0x30);

    public static string Message(string key)
    {
        return new ResourceManager("jalriVia.resources", typeof(ChartEngine).Assembly).GetString(key);
    }

    public static Bitmap Render(ChartEngine chart, int width = 300, int height = 200)
    {
        // The caller owns and disposes the returned bitmap; the Graphics is disposed here once the
        // chart has drawn.
        var bitmap = new Bitmap(width, height);
        using (var g = Graphics.FromImage(bitmap))
            chart.Draw(g, width, height);
        return bitmap;
    }

    public static bool Same(Color a, Color b)
    {
        // Only red, green and blue are compared: Color equality also weighs the name, so a pixel
        // read back never equals a named colour such as Color.Blue.
        return a.R == b.R && a.G == b.G && a.B == b.B;
    }

    /// <summary>The horizontal runs of a colour along row y, as (first x, last x) pairs.</summary>
    public static System.Collections.Generic.List<int[]> Runs(Bitmap b, int y, Color c)
    {
        var runs = new System.Collections.Generic.List<int[]>();
        for (int x = 0; x < b.Width; x++)
        {
            if (!Same(b.GetPixel(x, y), c)) continue;
            // The inner loop moves x to the run's last pixel and the outer x++ steps past it;
            // pixels 3 to 5 in the colour give {3, 5}.
            int start = x;
            while (x + 1 < b.Width && Same(b.GetPixel(x + 1, y), c)) x++;
            runs.Add(new[] { start, x });
        }
        return runs;
    }

    /// <summary>The runs of columns that hold a colour, as (first x, last x) pairs.</summary>
    public static System.Collections.Generic.List<int[]> ColumnRuns(Bitmap b, Color c)
    {
        var runs = new System.Collections.Generic.List<int[]>();
        for (int x = 0; x < b.Width; x++)
        {
            if (Extent(b, x, c)[0] < 0) continue;
            int start = x;
            while (x + 1 < b.Width && Extent(b, x + 1, c)[0] >= 0) x++;
            runs.Add(new[] { start, x });
        }
        return runs;
    }

    /// <summary>The topmost and bottommost y of a colour in column x, or -1.</summary>
    public static int[] Extent(Bitmap b, int x, Color c)
    {
        // Stays {-1, -1} when the column lacks the colour, which ColumnRuns tests for.
        int top = -1, bottom = -1;
        for (int y = 0; y < b.Height; y++)
            if (Same(b.GetPixel(x, y), c)) { if (top < 0) top = y; bottom = y; }
        return new[] { top, bottom };
    }

    static ChartEngine BarAndLine(double[] bars, double[] line)
    {
        var chart = new ChartEngine();
        // Only series 0 is set to Bar; series 1 keeps the engine's own type, which the first test
        // reads as the green line.
        chart.Series[0].Type = ChartType.Bar;
        foreach (double v in bars) chart.Series[0].Data.Add(new DataPoint(v));
        foreach (double v in line) chart.Series[1].Data.Add(new DataPoint(v));
        return chart;
    }

    [Fact]
    public void BarsStandOnZeroAndLinePassesThroughValues()
    {
        using (Bitmap b = Render(BarAndLine(new double[] { 2, 4 }, new double[] { 4, 2 })))
        {
            int row = b.Height - 40;
            var bars = Runs(b, row, Red);
            Assert.Equal(2, bars.Count);
            int x0 = (bars[0][0] + bars[0][1]) / 2, x1 = (bars[1][0] + bars[1][1]) / 2;
            // Columns 3 pixels left of each bar's centre avoid the line, which is drawn over the
            // bars through the slot centres.
            int[] e0 = Extent(b, x0 - 3, Red), e1 = Extent(b, x1 - 3, Red);
            // Bottoms equal within a pixel show both bars stand on the same zero line.
            Assert.InRange(e1[1], e0[1] - 1, e0[1] + 1);
            int h0 = e0[1] - e0[0], h1 = e1[1] - e1[0];
            // The bar of 4 is about twice the bar of 2, allowing 3 pixels of rounding.
            Assert.InRange(h1, 2 * h0 - 3, 2 * h0 + 3);
            // The line is at the bar of 4 over slot 0 and at the bar of 2 over slot 1.
            Assert.InRange(Extent(b, x0 + 2, Green)[0], e1[0] - 3, e1[0] + 3);
            Assert.InRange(Extent(b, x1 - 2, Green)[0], e0[0] - 3, e0[0] + 3);
        }
    }

    [Fact]
    public void NegativeBarsHangBelowZeroAndEmptySeriesDrawsAxes()
    {
        using (Bitmap b = Render(BarAndLine(new double[] { -2, 2 }, new double[0])))
        {
            var bars = ColumnRuns(b, Red);
            // down is the bar of -2 in slot 0 and up the bar of 2 in slot 1, each sampled at its
            // middle column.
            int[] down = Extent(b, (bars[0][0] + bars[0][1]) / 2, Red), up = Extent(b, (bars[1][0] + bars[1][1]) / 2, Red);
            // The negative bar starts where the positive one ends, at zero, and both heights match
            // within 2 pixels.
            Assert.InRange(down[0], up[1] - 1, up[1] + 2);
            Assert.InRange(down[1] - down[0], up[1] - up[0] - 2, up[1] - up[0] + 2);
        }
        // A bar series with no points still gets a 0 to 1 axis, so the plot and its X axis line
        // are drawn.
        var empty = new ChartEngine();
        empty.Series[0].Type = ChartType.Bar;
        using (Bitmap b = Render(empty))
        {
            bool axis = false;
            for (int y = 0; y < b.Height; y++)
                axis |= Runs(b, y, Color.Black).Exists(r => r[1] - r[0] > 100);
            Assert.True(axis, "an X axis line");
        }
    }

    [Fact]
    public void DataSetBindsHeaderLabelsAndValues()
    {
        var table = new DataTable("Usage");
        table.Columns.Add("Slice", typeof(string));
        table.Columns.Add("Count", typeof(double));
        table.Columns.Add("Fill", typeof(Color));
        table.Columns.Add("Top", typeof(double));
        // Row 2 is null in every value column; row 3 has a null fill.
        table.Rows.Add("10:00", 1.0, Color.Blue, DBNull.Value);
        table.Rows.Add("11:00", DBNull.Value, DBNull.Value, DBNull.Value);
        table.Rows.Add("12:00", 3.0, DBNull.Value, 2.0);
        var ds = new DataSet();
        ds.Tables.Add(table);
        var chart = new ChartEngine { LabelColumnName = "Slice", DataSource = ds };
        chart.Series[0].Type = ChartType.Bar;
        chart.Series[0].DataProviderColumnNames.Value = "Count";
        chart.Series[0].DataProviderColumnNames.FillColor = "Fill";
        chart.Series[0].DataProviderColumnNames.Top = "Top";
        var labels = new System.Collections.Generic.List<string>();
        // Records each X label as it is formatted and returns it unchanged.
        chart.FormatXLabel += (s, e) => { labels.Add(e.Label); return e.Label; };
        chart.FormatYLabel += (s, e) => e.Value.ToString("0.0");
        chart.DataBind();

        Assert.Equal("Usage", chart.Header.Text);
        Assert.Equal(3, chart.Series[0].Data.Count);
        // The null row becomes a null point rather than being dropped, so the count stays 3.
        Assert.True(chart.Series[0].Data[1].IsNull);
        using (Bitmap b = Render(chart))
        {
            Assert.Contains("12:00", labels);
            // Each row keeps its own fill; a null colour falls back to the series colour.
            Assert.NotEmpty(Runs(b, b.Height - 35, Color.Blue));
            // The red run wider than 20 pixels is taken as the 12:00 bar.
            Assert.Contains(Runs(b, b.Height - 35, Red), r => r[1] - r[0] > 20);
        }
    }

    [Fact]
    public void BindingRejectsWhatItCannotRead()
    {
        // A plain object is no source DataBind can read, even with a point already added.
        var chart = new ChartEngine { DataSource = new object() };
        chart.Series[0].Data.Add(new DataPoint(1));
        var wrong = Assert.Throws<ArgumentException>(() => chart.DataBind());
        Assert.Equal(Message("unknownDataTypePassedToBind"), wrong.Message);

        var ds = new DataSet();
        ds.Tables.Add(new DataTable("t"));
        chart = new ChartEngine { DataSource = ds, LabelColumnName = "x" };
        chart.Series[0].Type = ChartType.Line;
        // No column names are set on the series; StartsWith allows for the parameter text
        // ArgumentNullException appends to its message.
        var missing = Assert.Throws<ArgumentNullException>(() => chart.DataBind());
        Assert.StartsWith(Message("propertyNotSetBeforeCallingBind"), missing.Message);

        var series = new ChartEngine().Series[0];
        // An unbound series throws on Count, and reading a point of its empty Data throws out of
        // range.
        Assert.Equal(Message("seriesDatasetHasNotBeenBoungOrIsNotValid"), Assert.Throws<InvalidOperationException>(() => series.Count).Message);
        Assert.StartsWith(Message("indexOutOfRange"), Assert.Throws<ArgumentOutOfRangeException>(() => series.Data[0]).Message);
    }

    [Fact]
    public void EveryThemePaintsItsCanvas()
    {
        var canvas = new System.Collections.Generic.Dictionary<Theme, Color> {
            { Theme.Default, Color.White }, { Theme.GrayScale, Color.White }, { Theme.Blues, Color.AliceBlue },
            { Theme.Greens, Color.Honeydew }, { Theme.Oranges, Color.SeaShell }, { Theme.Black, Color.Black } };
        // The dictionary must hold every Theme value, or the lookup below throws.
        foreach (Theme theme in Enum.GetValues(typeof(Theme)))
        {
            var chart = BarAndLine(new double[] { 1, 2 }, new double[] { 2, 1 });
            // Black goes first so each theme must replace another theme's canvas colour, not just
            // keep the defaults.
            chart.Theme = Theme.Black;
            chart.Theme = theme;
            chart.Header.Text = "Header";
            chart.Legend.Visible = true;
            using (Bitmap b = Render(chart))
                Assert.True(Same(canvas[theme], b.GetPixel(2, 2)), theme.ToString());
        }
    }

    [Fact]
    public void CustomThemeFromStringAndStream()
    {
        const string xml = "<Theme><CanvasStyle><FillColor>Purple</FillColor><LineColor>Purple</LineColor></CanvasStyle><BarWidth>0.5</BarWidth></Theme>";
        var chart = BarAndLine(new double[] { 1 }, new double[0]);
        chart.ApplyCustomTheme(xml);
        Assert.Equal(0.5f, chart.BarWidth);
        using (Bitmap b = Render(chart)) Assert.True(Same(Color.Purple, b.GetPixel(2, 2)));

        chart = BarAndLine(new double[] { 1 }, new double[0]);
        // The same XML as a UTF-8 stream, with Teal so the two renders can't be confused.
        chart.ApplyCustomTheme(new MemoryStream(Encoding.UTF8.GetBytes(xml.Replace("Purple", "Teal"))));
        using (Bitmap b = Render(chart)) Assert.True(Same(Color.Teal, b.GetPixel(2, 2)));

        // An element the theme reader doesn't accept makes ApplyCustomTheme throw XmlException.
        Assert.Throws<XmlException>(() => chart.ApplyCustomTheme("<Theme><Colour>Red</Colour></Theme>"));
    }

    [Fact]
    public void ThemeNumbersReadTheSameInEveryCulture()
    {
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // German formatting writes 0.5 as 0,5, so a culture-dependent parse would misread the
        // numbers in the XML.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var chart = BarAndLine(new double[] { 1 }, new double[0]);
            chart.ApplyCustomTheme("<Theme><CanvasStyle><Font>GenericSerif</Font><FontSize>9.5</FontSize></CanvasStyle><BarWidth>0.5</BarWidth></Theme>");
            Assert.Equal(0.5f, chart.BarWidth);
            Assert.Equal(9.5f, chart.CanvasStyle.Font.Size);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ImageFillLoadsFromAFileUriAndClearsBackToSolid()
    {
        // A unique folder whose name, like the file's, holds spaces, which a file Uri escapes, so
        // loading must turn the Uri back into the right path.
        string dir = Path.Combine(Path.GetTempPath(), "chart images " + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string file = Path.Combine(dir, "blue tile.png");
            using (var tile = new Bitmap(4, 4))
            {
                using (var g = Graphics.FromImage(tile)) g.Clear(Color.Blue);
                tile.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            var chart = BarAndLine(new double[] { 2 }, new double[0]);
            chart.Series[0].Style.ImageUri = new Uri(file);
            // The blue tile fills the bar, so its row shows blue instead of the series red.
            using (Bitmap b = Render(chart)) Assert.NotEmpty(Runs(b, b.Height - 40, Color.Blue));
            chart.Series[0].Style.Image = null;
            using (Bitmap b = Render(chart)) Assert.NotEmpty(Runs(b, b.Height - 40, Red));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void LabelDrawsCentredOnItsPosition()
    {
        using (var b = new Bitmap(200, 100))
        {
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                // No alignment is set, so this checks the Label defaults.
                using (var label = new JalriVia.Label("WWWW")) { label.Position = new PointF(100, 50); label.Draw(g); }
            }
            bool left = false, right = false, above = false, below = false;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                    if (b.GetPixel(x, y).R < 128) { left |= x < 98; right |= x > 102; above |= y < 48; below |= y > 52; }
            Assert.True(left && right && above && below, "text on every side of the position");
        }
    }

    [Fact]
    public void CustomPaletteColoursNewSeries()
    {
        var chart = new ChartEngine();
        chart.SetCustomColorPalette(new[] { Color.Magenta });
        Assert.Equal(ColorPalette.Custom, chart.ColorPalette);
        chart.Series[0].Type = ChartType.Bar;
        chart.Series[0].Data.Add(new DataPoint(1));
        // One value of 1 on a 0 to 1 axis fills the plot's height, so the middle row crosses the
        // bar.
        using (Bitmap b = Render(chart)) Assert.NotEmpty(Runs(b, b.Height / 2, Color.Magenta));
        // Custom is reached only by passing colours; a second array of another length is refused
        // too.
        Assert.Throws<ArgumentException>(() => chart.ColorPalette = ColorPalette.Custom);
        Assert.Throws<ArgumentException>(() => chart.SetCustomColorPalette(new[] { Color.Red }, new Color[2]));
    }

    [Fact]
    public void ShadowDataLabelsAndLegendDrawBesideTheBars()
    {
        var chart = BarAndLine(new double[] { 2, 4 }, new double[0]);
        chart.Shadow.Visible = true;
        chart.ShowDataLabel = true;
        chart.Legend.Visible = true;
        chart.Legend.Position = Position.Right;
        using (Bitmap b = Render(chart, 400, 200))
        {
            // Index 1 is the taller bar, value 4.
            var bar = Runs(b, b.Height - 40, Red)[1];
            // The shadow is offset to the right, so 2 pixels past the bar's right edge shows the
            // shadow colour.
            Assert.True(Same(Color.DarkGray, b.GetPixel(bar[1] + 2, b.Height - 40)), "shadow right of the bar");
            int top = Extent(b, (bar[0] + bar[1]) / 2, Red)[0];
            int ink = 0;
            // Any non-white pixel in the 14 rows above the bar's top, at its middle, is taken as
            // the data label.
            for (int y = top - 15; y < top - 1; y++)
                if (!Same(Color.White, b.GetPixel((bar[0] + bar[1]) / 2, y))) ink++;
            Assert.True(ink > 0, "a data label above the bar");
            // A red column run more than 10 pixels right of the bar is taken as the legend swatch.
            Assert.True(ColumnRuns(b, Red).Exists(r => r[0] > bar[1] + 10), "a legend swatch right of the plot");
        }
    }
}
