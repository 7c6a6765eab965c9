/*
 * Holds a chart's shadow settings: visibility, colour, and X and Y offsets, which start from the
 * defaults in Globals. ApplyThemeFromXmlNode overrides them from the child elements of a theme
 * node, matching names after lower-casing them and ignoring unknown elements. The offset setters
 * accept only values from 0 to 10.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace JalriVia
{
	/// <summary>
	/// Summary description for Shadow.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Shadow
	{
		public Shadow()
		{
            _visible = Globals.ShowShadowByDefault;
			_xOffset = Globals.DefaultShadowOffset;
			_yOffset = Globals.DefaultShadowOffset;
			_color = Globals.DefaultShadowColor;
		}

		internal void ApplyThemeFromXmlNode( XmlNode node )
		{
			if( node == null )
				return;

			foreach( XmlNode childNode in node.ChildNodes ) 
			{
				try
				{
					switch( childNode.Name.ToLower() )
					{
						case "visible":
						{
							// Convert.ToBoolean accepts "true" or "false" in any letter case; any
							// other text throws FormatException, which is caught below.
							Visible = Convert.ToBoolean( childNode.InnerText );
							break;
						}
						case "xoffset":
						{
							// Values outside 0 to 10 are rejected by the XOffset setter, and that
							// error is reported through the catch below.
							XOffset = Convert.ToInt32( childNode.InnerText );
							break;
						}
						case "yoffset":
						{
							YOffset = Convert.ToInt32( childNode.InnerText );
							break;
						}
						case "color":
						{
							// An unrecognised name does not throw; Color.FromName returns a colour
							// whose ARGB components are all zero.
							Color = Color.FromName( childNode.InnerText );
							break;
						}
						default:
						{
							break;
						}
					}
				}
				catch( Exception ex )
				{
					// Any failure is rethrown as an XmlException naming the element and its text,
					// and settings from earlier child elements stay applied.
					throw new XmlException( "Could not process element '" + childNode.Name + "' value '" + childNode.InnerText + "'" , ex );
				}
			}
		}

		[DescriptionAttribute("Specifies if shadows should be drawn for charts"), NotifyParentPropertyAttribute(true), DefaultValue(Globals.ShowShadowByDefault)]
		public bool Visible
		{
			get{ return _visible;   }
			set{ this._visible = value; }
		}

		[DescriptionAttribute("Specifies if default colour for chart shadows"), NotifyParentPropertyAttribute(true), DefaultValue(typeof(Color),"DarkGray")]
		public Color Color
		{
			get{ return _color;	 }
			set{ this._color = value; }
		}

		[DescriptionAttribute("Shadow Offset in X"), NotifyParentPropertyAttribute(true), DefaultValue(Globals.DefaultShadowOffset)]
		public int XOffset
		{
			get{ return this._xOffset; }
			set
			{
				if( value < 0 || value > 10 )
					throw new ArgumentOutOfRangeException( "XOffset" );
				this._xOffset = value; 
			}
		}

		[DescriptionAttribute("Shadow Offset in Y"), NotifyParentPropertyAttribute(true), DefaultValue(Globals.DefaultShadowOffset)]
		public int YOffset
		{
			get{ return this._yOffset;}
			set
			{
				if( value < 0 || value > 10 )
					throw new ArgumentOutOfRangeException( "YOffset" );
				this._yOffset = value; 
			}
		}

		private bool _visible;
		private Color _color;
		private int _xOffset;
		private int _yOffset;
	}
}
