/*
 * Gathers layout constants, the resource manager for localised messages, the built-in colour
 * palettes and a helper that splits chart space. GetDefaultStyles turns one palette of the byte
 * table into an array of parentless Style objects. GetRemainingRect works out which strip of a
 * client rectangle is free after a sub rectangle has been placed in it. The private constructor
 * and static members mean the class is never instantiated.
 */
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace JalriVia
{ 
	class Globals
	{
		public const int DefaultPadding = 10;
	
		public const float DefaultBarWidth = 0.8f;

		public const int LabelPadding = 4;
		public const int AxisPadding = 4;
		public const int MinMajorXTickSpacing = 6;
		public const int MinMinorYTickSpacing = 6;

		public const int MaxYTicks = 11;
		
		public const int LegendBoxSize = 10;
		public const int LegendBoxPadding = 2;

		public const int DataLabelSpacing = 3;
		public const int DataLabelPadding = 1;
		
		public const bool ShowLegendByDefault = false;

		public const float DefaultSeriesLineWidth = 2.0F;

		public const int DefaultShadowOffset = 4;
		public const bool ShowShadowByDefault = false;
		public static readonly Color DefaultShadowColor = Color.DarkGray;
		
		/// <summary>
		/// DataPointCollection and Series look up their error messages here by key, using the
		/// current UI culture.
		/// </summary>
		static ResourceManager stringManager = new ResourceManager("jalriVia.resources", Assembly.GetExecutingAssembly());
		public static ResourceManager StringManager {get { return stringManager; }}
		
	/// <summary>
	/// The dimensions are palette, entry and six colour bytes. GetDefaultStyles uses the first
	/// three bytes as the line and fill colour and the last three as the alternate fill colour.
	/// </summary>
	private static byte[,,] _rawColorValues =
		{
			{ //Palette1
			{0xFF, 0x00, 0x00, 0x80, 0x00, 0x00},	// red
			{0x30, 0xb0, 0x30, 0x00, 0x80, 0x00}, 	// Green
			{0x00, 0x00, 0xFF, 0x00, 0x00, 0x80},	// blue
			{0xFF, 0xFF, 0x00, 0xa0, 0xa0, 0x00},	// yellow
			{0xFF, 0x00, 0xFF, 0x80, 0x00, 0x80}, 	// fushia
			{0x00, 0xFF, 0xFF, 0x00, 0xa0, 0xa0},	// cyan
			{0xFF, 0x8c, 0x00, 0xe9, 0x96, 0x7a},	// orange
			{0x66, 0xff, 0x66, 0x48, 0xa3, 0x36}, 	// lime
			{0xb8, 0x86, 0x0b, 0x8b, 0x00, 0x00},	// gold
			{0x00, 0xbf, 0xff, 0x33, 0x66, 0xff}, 	// deep sky blue
			{0xdc, 0xdc, 0xdc, 0xa9, 0xa9, 0xa9},	// Fog
			{0x99, 0x32, 0xcc, 0x90, 0x20, 0x99}  	// orchid
			},
		
			{ //Palette2
			{0xf7, 0xd9, 0xaf, 0xe3, 0xbf, 0x8c},
			{0xf7, 0xe8, 0xaf, 0xe3, 0xd0, 0x8c},
			{0xf7, 0xf5, 0xaf, 0xe3, 0xe0, 0x8c},
			{0xf1, 0xb5, 0x5f, 0xe3, 0x9c, 0x35},
			{0xf1, 0xd1, 0x5f, 0xc7, 0xa1, 0x19},
			{0xf1, 0xec, 0x5f, 0xe3, 0xde, 0x35},
			{0xf8, 0xa2, 0x23, 0xe3, 0x7c, 0x00},
			{0xea, 0xbc, 0x15, 0xe3, 0xac, 0x00},
			{0xea, 0xf3, 0x31, 0xd5, 0xcf, 0x00},
			{0x9a, 0x61, 0x0e, 0x7e, 0x3a, 0x00},
			{0x9a, 0x7c, 0x0E, 0x8c, 0x68, 0x00},
			{0x9a, 0x97, 0x0E, 0x8C, 0x88, 0x00}
			},
		
			{ //Palette3
			{0xFF, 0xFF, 0xFF, 0xcc, 0xcc, 0xcc},
			{0xEE, 0xEE, 0xEE, 0xbb, 0xbb, 0xbb},
			{0xDD, 0xDD, 0xDD, 0xaa, 0xaa, 0xaa},
			{0xCC, 0xCC, 0xCC, 0x99, 0x99, 0x99},
			{0xBB, 0xBB, 0xBB, 0x88, 0x88, 0x88},
			{0xAA, 0xAA, 0xAA, 0x77, 0x77, 0x77},
			{0x99, 0x99, 0x99, 0x66, 0x66, 0x66},
			{0x88, 0x88, 0x88, 0x44, 0x44, 0x44},
			{0x77, 0x77, 0x77, 0x33, 0x33, 0x33},
			{0x66, 0x66, 0x66, 0x33, 0x33, 0x33},
			{0x44, 0x44, 0x44, 0x22, 0x22, 0x22},
			{0x22, 0x22, 0x22, 0x00, 0x00, 0x00}
			},
			
			{ 		//Palette4
			{0xFF, 0xCC, 0x66, 0xe3, 0xb0, 0x4a},
			{0xFF, 0xE4, 0xC4, 0xe3, 0xc8, 0xa8},
			{0xE6, 0xD9, 0xBC, 0xd0, 0xbb, 0x93},
			{0xE6, 0xEB, 0xD7, 0xd8, 0xdd, 0xc9},
			{0xC2, 0xDD, 0x98, 0xb4, 0xcf, 0x8a},
			{0x99, 0xCC, 0xCC, 0x8b, 0xbe, 0xb0},
			{0x33, 0x99, 0x99, 0x25, 0x7d, 0x7d},
			{0x66, 0x99, 0xCC, 0x4a, 0x7d, 0xb0},
			{0xCC, 0x99, 0xCC, 0xb0, 0x7d, 0xb0},
			{0xCC, 0x66, 0xCC, 0xb0, 0x4a, 0xb0},
			{0x99, 0x33, 0xCC, 0x7d, 0x17, 0xb0},
			{0x00, 0x99, 0xFF, 0x00, 0x6f, 0xd5}	
			}
		};

		private Globals() {}
		
		public static Style[] GetDefaultStyles(ColorPalette pal)
		{
			// GetLength(1) is the number of entries per palette, twelve here, so every palette
			// yields twelve styles. The palette's integer value indexes the first dimension, so a
			// value outside 0 to 3 throws IndexOutOfRangeException.
			Style[] styles = new Style[_rawColorValues.GetLength(1)];
		
			// Each style has no parent, the default series line width, the same colour for line
			// and fill, and bytes 3 to 5 as the alternate fill.
			for (int i = 0 ; i < _rawColorValues.GetLength(1); i++)
				styles[i] = new Style(null, Color.FromArgb(
					_rawColorValues[(int)pal, i, 0], _rawColorValues[(int)pal, i, 1], _rawColorValues[(int)pal, i, 2]),
					DefaultSeriesLineWidth, Color.FromArgb(
					_rawColorValues[(int)pal, i, 0], _rawColorValues[(int)pal, i, 1], _rawColorValues[(int)pal, i, 2]),
					Color.FromArgb(
					_rawColorValues[(int)pal, i, 3], _rawColorValues[(int)pal, i, 4], _rawColorValues[(int)pal, i, 5]));
			
			return styles;
		}

		/// <summary>
		/// Returns the largest region of the client rectangle left beside the sub rectangle.
		/// </summary>
		public static Rectangle GetRemainingRect(ChartEngine chart, Rectangle client, Rectangle sub)
		{
			int[] rectParts = new int[4];
			
			// These are the gaps above, below, left of and right of sub, in that order.
			rectParts[0] = sub.Top - client.Top;
			rectParts[1] = client.Bottom - sub.Bottom;
			rectParts[2] = sub.Left - client.Left;
			rectParts[3] = client.Right - sub.Right;

			int maxParti = 0;
			// The strict greater-than keeps the earliest index on ties, so top beats bottom, left
			// and right. Example: client (0,0)-(100,100) and sub (10,60)-(90,90) give gaps 60, 10,
			// 10 and 10, so the top strip is chosen.
			for(int i = 1; i<rectParts.Length; i++)
				if(rectParts[i] > rectParts[maxParti])
					maxParti = i;

			switch(maxParti)
			{
				// Each strip spans the full client width or height and stops chart.Padding short
				// of sub. With Padding 10, the example above returns (0,0)-(100,50).
				case 0: return Rectangle.FromLTRB(client.Left, client.Top, client.Right, sub.Top - chart.Padding);
				case 1: return Rectangle.FromLTRB(client.Left, sub.Bottom + chart.Padding, client.Right, client.Bottom);
				case 2: return Rectangle.FromLTRB(client.Left, client.Top, sub.Left - chart.Padding, client.Bottom);
			}
			return Rectangle.FromLTRB(sub.Right + chart.Padding, client.Top, client.Right, client.Bottom);
		}

	}
}
