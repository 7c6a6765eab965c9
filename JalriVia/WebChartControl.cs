/*
 * ASP.NET image control that draws a chart with a ChartEngine into a bitmap and points its
 * ImageUrl at the result. In StoreToDisk mode the bitmap is drawn while attributes render and
 * saved as a GUID-named file under OutputDirectory. In FromCache mode OnLoad caches the encoded
 * bytes and links back to the same page with a renderImg query; OnInit answers that next request
 * by writing the bytes and ending the response. Static settings shared by all instances hold
 * expiration, default format and mode, and the folder. OnLoad also prunes old image files, and
 * chart members forward to the engine.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using JalriVia.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Timers;
using System.Web;
using System.Web.Caching;

namespace JalriVia
{
	[
	ToolboxData("<{0}:WebChartControl BorderStyle=\"Outset\" BorderWidth=\"3px\" runat=\"server\"></{0}:WebChartControl>"),
	DefaultProperty("Header.Text"),
	PersistChildren(true),
	ParseChildren(false),
	DesignerAttribute(typeof(WebFormControlDesigner))
	]
	public class WebChartControl : System.Web.UI.WebControls.Image, IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{
		#region Enumerations

		/// <summary>
		/// FromCache serves image bytes from the ASP.NET cache through a second request to the
		/// page; StoreToDisk writes a file under OutputDirectory and links to it.
		/// </summary>
		public enum PresentationMode { FromCache, StoreToDisk } 

		#endregion

		#region Constructor

		public WebChartControl()
		{
			// Each control owns its own engine, so charts on one page share no settings or data;
			// the 400 by 400 default size is also the bitmap size in pixels.
			this._engine = new ChartEngine();

			// set default size
			this.Width = new Unit(400);
			this.Height = new Unit(400);
		}

		#endregion

		#region Static Constructor

		// Static Constructor
		static WebChartControl()
		 {
			// set defaults
			 _expiration = WebChartControl.EXPIRATION_DEFAULT;
			 _defaultPresentationMode = WebChartControl.PresentationMode.StoreToDisk; 
			 _defaultImageFormat = System.Drawing.Imaging.ImageFormat.Png;
			 _nextCleanupTime = DateTime.Now;
			 _outputDirectory = "ChartImages";

				// read in default config settings
			string expirationString = ConfigurationSettings.AppSettings["ImageCacheExpirationPeriod"];
			// Configuration can only change the expiration. A missing or empty
			// ImageCacheExpirationPeriod keeps 120 seconds and "300" sets 300. A non-integer makes
			// type initialization fail, so no instance can then be created.
			if(expirationString != null && expirationString.Length > 0)
			{
				try
				{
					Expiration = int.Parse(expirationString, CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					throw (new ApplicationException("Invalid ImageCacheExpirationPeriod in config.", ex));
				}
			}
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// In seconds; serves as the cache lifetime, the maximum age of disk images and the
		/// interval between cleanups.
		/// </summary>
		private const int EXPIRATION_DEFAULT = 120;

		#endregion

		#region Private Readonly Members

		/// <summary>
		/// Holds all chart settings, data and drawing; every chart property and method below
		/// delegates to it.
		/// </summary>
		private ChartEngine _engine = null;

		#endregion

		#region Static Members

		/// <summary>
		/// Static fields are shared by every control in the application domain, so a change through
		/// a static property affects all later requests.
		/// </summary>
		private static int _expiration  = WebChartControl.EXPIRATION_DEFAULT;

		private static PresentationMode _defaultPresentationMode  = PresentationMode.StoreToDisk;
		private static ImageFormat _defaultImageFormat = ImageFormat.Png;

		//Time for next cleaning up image store to disk first time
		private static DateTime _nextCleanupTime = DateTime.Now;  
		private static string _outputDirectory = "ChartImages";

		#endregion

		#region Private Members

		/// <summary>
		/// Copied from the static default when the control is constructed, so changing
		/// DefaultOutputFormat later does not affect existing controls.
		/// </summary>
		private ImageFormat _imageFormat = WebChartControl._defaultImageFormat;

		/// <summary>
		/// Likewise captured at construction; OnInit forces it to StoreToDisk when there is no HTTP
		/// context.
		/// </summary>
		private PresentationMode _presentationMode = WebChartControl._defaultPresentationMode;

		#endregion

		#region Overriden methods

		/// <summary>
		/// Runs before Load, so a request for a cached image is answered before any chart is
		/// generated for that request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Without an HTTP context there is no cache or query string, so disk mode is used and
			// GetPhysicalPath falls back to the temp folder.
			if(HttpContext.Current == null) //In windows application
			{
				_presentationMode = PresentationMode.StoreToDisk;
			}
			else
			{
				// A renderImg value marks the browser's request for an image stored by
				// Generate_FromCache on an earlier page request; the value is the cache key.
				string key = this.Page.Request.QueryString["renderImg"]; 
				if(key != null)
				{
					Cache c = HttpContext.Current.Cache;
					byte[] img = (byte[])c[key];               
					if(img != null)
					{
						// Removing the entry lets each cached image be served once; if the key is
						// missing or has expired, the request falls through to a normal page
						// render.
						c.Remove(key);
						this.Page.Response.BinaryWrite(img);
						// Fix for non-MSIE browsers - Set this to what you need
						base.Page.Response.ContentType = "image/" + _imageFormat.ToString();
						// Ending the response keeps the page's HTML from being written after the
						// image bytes.
						this.Page.Response.End();
					}
				}
			}
			base.OnInit(e); 
		}

		/// <summary>
		/// FromCache images are generated here, before rendering, so the cache entry exists before
		/// the page HTML reaches the browser and the browser asks for the image.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// Clear out images older than the expiration period
			DeleteStoreToDiskImages();

			if(_presentationMode == PresentationMode.FromCache)
			{
				Generate_FromCache();
			}
			base.OnLoad(e);
		}

		/// <summary>
		/// Disk images are generated here, just before the base class writes the src attribute from
		/// ImageUrl, so settings changed up to render time are included.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if(_presentationMode == PresentationMode.StoreToDisk)
			{
				Generate_StoreToDisk();
			}
			base.AddAttributesToRender(writer);
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Draws the chart, caches its encoded bytes under a new GUID for Expiration seconds, and
		/// sets ImageUrl to a relative link back to this page that OnInit will answer.
		/// </summary>
		private void Generate_FromCache()
		{
			// Create the ImageFile
			string guid = Guid.NewGuid().ToString();
			// Keeps only the last path segment, so /app/reports/sales.aspx becomes
			// sales.aspx?renderImg=<guid>, which the browser resolves against the page's own
			// folder; the page's existing query string is not carried over.
			string ImageVirtualPath = Page.Request.FilePath.Substring(Page.Request.FilePath.LastIndexOf("/") + 1);
			ImageVirtualPath += "?renderImg=" + guid;

			base.ImageUrl = ImageVirtualPath;
			MemoryStream stream = new MemoryStream();
			// Unit.Value is cast to int whatever the unit type, so a 400px control gives a 400 by
			// 400 bitmap.
			using(System.Drawing.Bitmap bitmap = new Bitmap((int)this.Width.Value, (int)this.Height.Value, PixelFormat.Format32bppPArgb))
			using(Graphics g = Graphics.FromImage(bitmap))
			{
				_engine.Draw(g, (int)this.Width.Value, (int)this.Height.Value);
				bitmap.Save(stream, this._imageFormat);
			}

			Cache cache = HttpContext.Current.Cache;
			// Absolute expiration: an image not requested within Expiration seconds is dropped,
			// and OnInit then finds no entry.
			cache.Insert(guid, stream.ToArray(), null, DateTime.Now.AddSeconds( _expiration ), System.Web.Caching.Cache.NoSlidingExpiration);

			// Cleanup
			stream.Dispose();
		}

		/// <summary>
		/// Draws the chart to a GUID-named file whose extension is the format name, for example
		/// &lt;guid&gt;.Png, in the physical output folder, and points ImageUrl at the matching
		/// URL.
		/// </summary>
		private void Generate_StoreToDisk()
		{
			// defaults to FileName.png
			string ImageName = Guid.NewGuid().ToString() + "." + this._imageFormat.ToString();
			string ImagePhysicalPath;
			string ImageVirtualPath;

			ImagePhysicalPath = GetPhysicalPath();

			// gets the virtual path

			if(HttpContext.Current == null)
			{
				ImageVirtualPath = ImagePhysicalPath;
			}
			else
			{
				// For an application at /app this combines to /app\ChartImages on Windows, which
				// the backslash replacement below turns into /app/ChartImages.
				ImageVirtualPath = System.IO.Path.Combine(HttpContext.Current.Request.ApplicationPath, OutputDirectory);
			}

			ImagePhysicalPath = System.IO.Path.Combine(ImagePhysicalPath, ImageName);
			ImageVirtualPath = System.IO.Path.Combine(ImageVirtualPath, ImageName);
			ImageVirtualPath = ImageVirtualPath.Replace(@"\", "/");
			// The base setter is used because this class's ImageUrl setter throws; the URL is set
			// before drawing, so it is in place even if drawing fails.
			base.ImageUrl = ImageVirtualPath;

			try
			{
				using(System.Drawing.Bitmap bitmap = new Bitmap((int)this.Width.Value, (int)this.Height.Value, PixelFormat.Format32bppPArgb))
				using(Graphics g = Graphics.FromImage(bitmap))
				{
					_engine.Draw(g, (int)this.Width.Value, (int)this.Height.Value);
					// A save failure writes an error image to the same path instead, so the URL
					// set above still leads to an image.
					try
					{
						// Save it off
						bitmap.Save(ImagePhysicalPath, this._imageFormat);
					}
					catch(Exception innerExc)
					{
						SaveErrorBitmap(ImagePhysicalPath,  "An exception occurred when rendering chart\n" + innerExc.ToString());
					}
				}
			}
			catch(Exception exc)
			{
				// Errors from creating the bitmap, drawing or writing the error image are traced
				// with both paths when tracing is available, then rethrown.
				if(Context != null && Context.Trace != null)
				{
					Context.Trace.Write("Exception", exc.ToString());
					Context.Trace.Write("PhysicalPath", ImagePhysicalPath);
					Context.Trace.Write("VirtualPath", ImageVirtualPath);
				}
				throw;
			}
		}

		/// <summary>
		/// Draws errorMessage in red on a white panel inset 10 pixels from each edge, trimmed with
		/// an ellipsis when it does not fit, and saves it in the control's format.
		/// </summary>
		public void SaveErrorBitmap(string fileName, string errorMessage)
		{
			using(System.Drawing.Bitmap bitmap = new Bitmap((int)this.Width.Value, (int)this.Height.Value, PixelFormat.Format32bppPArgb))
			using( Graphics g = Graphics.FromImage(bitmap))
			{
				Rectangle r1 = new Rectangle(10, 10, (int)this.Width.Value - 20, (int)this.Height.Value - 20);
				g.FillRectangle(Brushes.White, r1);
				using(StringFormat sf = new StringFormat())
				using(Font font = new Font("Arial", 10))
				{
					sf.Trimming = StringTrimming.EllipsisCharacter;
					g.DrawString(errorMessage, font, Brushes.Red, r1, sf);
				}
				bitmap.Save(fileName, this._imageFormat);
			}
		}

		/// <summary>
		/// Runs at most once per Expiration period across all controls, tracked by the shared
		/// _nextCleanupTime; the first call after type initialization runs at once because that
		/// time starts at the current time. It deletes image files in the output folder created
		/// more than Expiration seconds ago; with the 120-second default, a chart file created
		/// three minutes earlier is removed.
		/// </summary>
		private static void DeleteStoreToDiskImages()
		{
			// Only clean up if current time is later than the stored cleanup time.
			if(System.DateTime.Now < _nextCleanupTime)
				return;

			// Next cleanup time is one expiration period later.
			_nextCleanupTime = System.DateTime.Now.AddSeconds(_expiration);

			DirectoryInfo dir;
			FileInfo[] files;

			// Files older than the expiration period are deleted
			DateTime remBefore = DateTime.Now.AddSeconds(-_expiration);

			try
			{
				// GetPhysicalPath creates the folder if needed; with no HTTP context this scans
				// the system temp folder.
				dir = new DirectoryInfo(GetPhysicalPath());
				files = dir.GetFiles();

				// Look for image files
				foreach (FileInfo file in files)
				{
					// Upper-casing makes the check case-insensitive, so files saved as <guid>.Png
					// match .PNG; files with any other extension are never touched.
					string ext = file.Extension.ToUpper(CultureInfo.InvariantCulture);
					if (   ext == ".BMP" || ext == ".EMF" || ext == ".EXIF" 
						|| ext == ".GIF" || ext == ".GUID" || ext == ".ICON" 
						|| ext == ".JPEG" || ext == ".WMF" || ext == ".PNG" 
						|| ext == ".TIFF" || ext == ".MEMORYBMP")
					{
						try
						{
							// Per-file errors are ignored, so one locked or protected file does
							// not stop the rest of the cleanup.
							if (file.CreationTime < remBefore)
								file.Delete();
						}
						catch (System.IO.IOException)
						{ 
							// Ok to catch and ignore - may occur if more than one
							// user retrieves the same image.
						}
						catch (System.Security.SecurityException)
						{}
						catch (System.UnauthorizedAccessException)
						{}
					}
				}
			}
			catch(System.ArgumentNullException)
			{}
			catch(System.Security.SecurityException)
			{}
			catch(System.ArgumentException)
			{}
			catch(System.IO.PathTooLongException)
			{}
		}

		/// <summary>
		/// Returns the system temp path outside a web request; otherwise maps the application root
		/// to disk and appends OutputDirectory, creating that folder if it is missing.
		/// </summary>
		private static string GetPhysicalPath()
		{
			if( HttpContext.Current == null )
			{							
				return System.IO.Path.GetTempPath();
			}
			string outDir = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath);


			outDir = Path.Combine(outDir, OutputDirectory);

			try
			{
				DirectoryInfo dir = new DirectoryInfo(outDir);

				if(!dir.Exists)
				{
					dir.Create();
				}
				return outDir;

			}
			catch(Exception)
			{
				throw;
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The setter throws NotSupportedException, so the URL is set only by the generate methods
		/// through base.ImageUrl; Browsable(false) hides it from the property grid.
		/// </summary>
		[Browsable(false)]
		public override string ImageUrl
		{
			get { return base.ImageUrl; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Shared by all controls; sets the cache lifetime, the disk image age limit and the
		/// cleanup interval, all in seconds.
		/// </summary>
		[
		DefaultValue(WebChartControl.EXPIRATION_DEFAULT),
		Category("Global Behavior"),
		Description("The duration of time (seconds) before the chart image.")
		]
		public static int Expiration
		{
			get { return _expiration; }
			set { _expiration = value; }
		}

		/// <summary>
		/// Read only when a control is constructed, to initialize that control's OutputFormat.
		/// </summary>
		[
		DefaultValue(typeof(ImageFormat), "Png"),
		Category("Global Behavior"),
		Description("The Image format of the chart")
		]
		public static ImageFormat DefaultOutputFormat
		{
			get { return _defaultImageFormat; }
			set { _defaultImageFormat = value; }
		}

		/// <summary>
		/// Read only when a control is constructed, to initialize that control's
		/// ImagePresentationMode.
		/// </summary>
		[
		DefaultValue(typeof(PresentationMode), "FromCache"),
		Category("Global Behavior"),
		Description("The Default Image presentation mode of the chart")
		]
		public static PresentationMode DefaultImagePresentationMode
		{
			get { return _defaultPresentationMode; }
			set { _defaultPresentationMode = value; }
		}

		/// <summary>
		/// Folder name under the application root, used for both the physical save path and the
		/// image URL, so the two stay in step when it changes.
		/// </summary>
		[
		DefaultValue(typeof(PresentationMode), "FromCache"),
		Category("Global Behavior"),
		Description("The Default Output directory for temporary images while in StoreToDisk presentation mode")
		]
		public static string OutputDirectory
		{
			get { return WebChartControl._outputDirectory; }
			set { WebChartControl._outputDirectory = value; }
		}

		/// <summary>
		/// Chooses the encoder and the file extension; OnInit also uses the format of the control
		/// on the serving request to build the content type.
		/// </summary>
		[
		DefaultValue(typeof(ImageFormat), "Png"),
		Category("Behavior"),
		Description("The Image format of the chart")
		]
		public ImageFormat OutputFormat
		{
			get	{ return this._imageFormat;}
			set	
			{ 
				this._imageFormat = value;
			}
		}

		/// <summary>
		/// FromCache is acted on in OnLoad and StoreToDisk in AddAttributesToRender, so the mode
		/// must be set before the stage that uses it.
		/// </summary>
		[
		DefaultValue(typeof(PresentationMode), "StoreToDisk"),
		Category("Behavior"),
		Description("The Image presentation mode of the chart")
		]
		public PresentationMode ImagePresentationMode
		{
			get { return this._presentationMode; }
			set { this._presentationMode = value; }
		}

		#endregion

		#region IChartVisualProperties Members

		/// <summary>
		/// These members forward to the engine, and the control keeps no copy of these settings.
		/// </summary>
		public string LabelColumnName
		{
			get 
			{
				return _engine.LabelColumnName;
			}
			set
			{
				_engine.LabelColumnName = value;
			}
		}

		public Style CanvasStyle
		{
			get { return _engine.CanvasStyle; }
		}

		public Style AxisStyle
		{
			get { return _engine.AxisStyle; }
		}

		public Style ChartStyle
		{
			get	{ return _engine.ChartStyle; }
		}

		public Style DataLabelStyle
		{
			get { return _engine.DataLabelStyle; }
		}

		public Axis XAxis
		{
			get	{ return _engine.XAxis; }
		}

		public Axis YAxis		
		{
			get	{ return _engine.YAxis; }
		}

		public Axis SecondaryYAxis
		{
			get { return _engine.SecondaryYAxis; }
		}

		public Legend Legend
		{
			get { return _engine.Legend; }
		}

		public Header Header
		{
			get { return _engine.Header; }
		}

		public System.Drawing.Rectangle CustomRectangle
		{
			get { return _engine.CustomRectangle; }
			set	{ _engine.CustomRectangle = value;}
		}

		public int Padding
		{
			get	{ return _engine.Padding; }
			set	{ _engine.Padding = value; }
		}

		public float BarWidth
		{
			get	{ return _engine.BarWidth; }
			set	{ _engine.BarWidth = value; }
		}

		public string DataLabelFormat
		{
			get { return _engine.DataLabelFormat; }
			set { _engine.DataLabelFormat = value; }
		}

				
		/// <summary>
		/// Not part of IChartVisualProperties; it forwards to the engine like the members around
		/// it.
		/// </summary>
		public bool ShowDataLabel
		{
			get { return _engine.ShowDataLabel; }
			set { _engine.ShowDataLabel = value; }
		}

		public VerticalAlign DataLabelAlignment
		{
			get { return _engine.DataLabelAlignment; }
			set { _engine.DataLabelAlignment = value; }
		}

		public bool DataPointsUseSeriesColors
		{
			get { return _engine.DataPointsUseSeriesColors; }
			set { _engine.DataPointsUseSeriesColors = value; }
		}
		public Shadow Shadow
		{
			get { return _engine.Shadow; }
		}

		public ColorPalette ColorPalette 
		{
			get { return _engine.ColorPalette;}
			set {_engine.ColorPalette = value;}
		}

		public Theme Theme
		{
			get {return _engine.Theme; }
			set {_engine.Theme = value;}
		}

		public void ApplyCustomTheme(string xml)
		{
			_engine.ApplyCustomTheme(xml);
		}

		public void ApplyCustomTheme(Stream xmlStream)
		{
			_engine.ApplyCustomTheme(xmlStream);
		}

		public void SetCustomColorPalette(System.Drawing.Color[] colors)
		{
			_engine.SetCustomColorPalette(colors);
		}

		public void SetCustomColorPalette(System.Drawing.Color[] lineColors, System.Drawing.Color[] fillColors)
		{
			_engine.SetCustomColorPalette(lineColors,fillColors);
		}

		#endregion

		#region IDataProviderTarget Members

		/// <summary>
		/// Raises DataBinding first so handlers can still set DataSource, then has the engine bind
		/// that source.
		/// </summary>
		public override void DataBind()
		{
			OnDataBinding(EventArgs.Empty);
			this._engine.DataBind();
		}

		public object DataSource
		{
			get {return _engine.DataSource;}
			set {_engine.DataSource = value;}
		}

		#endregion

		#region ISeriesProvider Members

		/// <summary>
		/// Exposes the engine's own collection, so series added here are the ones drawn.
		/// </summary>
		public SeriesCollection Series
		{
			get {return _engine.Series;}
		}

		#endregion
    }
}
