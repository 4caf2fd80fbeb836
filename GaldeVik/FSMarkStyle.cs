using System.Data;

namespace GaldeVik {
	/// <summary>
	/// How a marked CAD object is drawn: fill (brush style, hatch, colour), outline (pen style,
	/// colour, width), background and transparency, read from and written back to the FS_ columns
	/// (SysColumnNames.Cad). A text mark also carries its text (LINE_TXT) and line (SORTING).
	/// Colours are 0xRRGGBB; a background colour of -1 means a transparent background. The brush
	/// has no column of its own and takes the pen colour, as the style editor sets both together.
	/// </summary>
	public class FSMarkStyle {
		public FSMarkStyle() {
			BrushStyle = FSBrushStyle.Solid;
			BrushHatch = FSBrushHatch.Horizontal;
			BrushColor = PenColor = 0xff0000;
			BackgroundMode = FSBackgroundMode.Transparent;
			BackgroundColor = -1;
			PenStyle = FSPenStyle.Solid;
			PenWidth = 1;
			AlphaValue = 128;
		}

		/// <summary>Reads the style from the row's FS_ columns; a missing or empty column keeps the default value.</summary>
		public FSMarkStyle(DataRow dr) : this() {
			if (dr == null) return;
			if (Has(dr, SysColumnNames.Cad.BrushStyle)) BrushStyle = (FSBrushStyle)FSConvert.ToInt(dr[SysColumnNames.Cad.BrushStyle]);
			if (Has(dr, SysColumnNames.Cad.BrushHatch)) BrushHatch = (FSBrushHatch)FSConvert.ToInt(dr[SysColumnNames.Cad.BrushHatch]);
			if (Has(dr, SysColumnNames.Cad.PenColor)) BrushColor = PenColor = FSConvert.ToInt(dr[SysColumnNames.Cad.PenColor]);
			if (Has(dr, SysColumnNames.Cad.BackgroundColor)) {
				BackgroundColor = FSConvert.ToInt(dr[SysColumnNames.Cad.BackgroundColor]);
				BackgroundMode = BackgroundColor < 0 ? FSBackgroundMode.Transparent : FSBackgroundMode.Opaque;
			}
			if (Has(dr, SysColumnNames.Cad.PenStyle)) PenStyle = (FSPenStyle)FSConvert.ToInt(dr[SysColumnNames.Cad.PenStyle]);
			if (Has(dr, SysColumnNames.Cad.PenWidth)) PenWidth = FSConvert.ToInt(dr[SysColumnNames.Cad.PenWidth]);
			if (Has(dr, SysColumnNames.Cad.AlphaValue)) AlphaValue = (short)FSConvert.ToInt(dr[SysColumnNames.Cad.AlphaValue]);
		}

		/// <summary>With asText, the mark is a text: LINE_TXT is its text and SORTING its line.</summary>
		public FSMarkStyle(DataRow dr, bool asText) : this(dr) {
			if (asText && dr != null) {
				Text = dr.Table.Columns.Contains(SysColumnNames.Cad.LineText) ? FSConvert.ToString(dr[SysColumnNames.Cad.LineText]) : string.Empty;
				if (Has(dr, SysColumnNames.Cad.Sorting)) Sorting = FSConvert.ToInt(dr[SysColumnNames.Cad.Sorting]);
			}
		}

		/// <summary>A new default style each time, so an edit of it changes no other mark.</summary>
		public static FSMarkStyle DefaultStyle {
			get { return new FSMarkStyle(); }
		}

		public FSBrushStyle BrushStyle { get; set; }
		public FSBrushHatch BrushHatch { get; set; }
		public int BrushColor { get; set; }
		public FSBackgroundMode BackgroundMode { get; set; }
		public int BackgroundColor { get; set; }
		public FSPenStyle PenStyle { get; set; }
		public int PenColor { get; set; }
		public int PenWidth { get; set; }
		public short AlphaValue { get; set; }
		public string Text { get; set; }
		public int Sorting { get; set; }

		/// <summary>Writes the style into the row's FS_ columns that the row has.</summary>
		public void UpdateDataRow(ref DataRow dr) {
			Set(dr, SysColumnNames.Cad.BrushStyle, (int)BrushStyle);
			Set(dr, SysColumnNames.Cad.BrushHatch, (int)BrushHatch);
			Set(dr, SysColumnNames.Cad.PenColor, PenColor);
			Set(dr, SysColumnNames.Cad.BackgroundColor, BackgroundMode == FSBackgroundMode.Opaque ? BackgroundColor : -1);
			Set(dr, SysColumnNames.Cad.PenStyle, (int)PenStyle);
			Set(dr, SysColumnNames.Cad.PenWidth, PenWidth);
			Set(dr, SysColumnNames.Cad.AlphaValue, (int)AlphaValue);
		}

		private static bool Has(DataRow dr, string column) {
			return dr.Table.Columns.Contains(column) && FSConvert.ToString(dr[column]) != string.Empty;
		}

		private static void Set(DataRow dr, string column, int value) {
			if (dr.Table.Columns.Contains(column)) dr[column] = value;
		}
	}
}
