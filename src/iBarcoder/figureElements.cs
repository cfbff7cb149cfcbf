using System;

namespace iBarcoder
{
	/// <summary>
	/// Coordinates in inches. As a struct it is copied on assignment, so drawing methods return the
	/// advanced point instead of changing the caller's.
	/// </summary>
	[Serializable]
	public struct MacPoint {
        public double y;
        public double x;

		public void Init() {	
				x = 0;
				y = 0;
		}

	}
	
	/// <summary>
	/// Edges rather than size. width and height are derived from the edge differences.
	/// </summary>
	[Serializable]
	public struct MacRect {
	


		public double top;
		public double left;
		public double bottom;
		public double right;



		public void Init() {	
				top = 0;
				left = 0;
				bottom = 0;
				right = 0;
		}
		
		/// <summary>
		/// Argument order is top, left, bottom, right, not x, y, width, height.
		/// </summary>
		public void setRect(double intop, double inleft, double inbottom, double inright)
		{
			top = intop;
			left = inleft;
			bottom = inbottom;
			right = inright;
		}
		
		public void offsetRect(double dx, double dy)
		{
			top += dy;
			left += dx;
			bottom += dy;
			right += dx;
		}
		
		/// <summary>
		/// Positive values shrink all four sides. Insetting by more than half the size gives
		/// negative width or height.
		/// </summary>
		public void insetRect(double dx, double dy)
		{
			top += dy;
			left += dx;
			bottom -= dy;
			right -= dx;
		}
		
		/// <summary>
		/// Setting width keeps left fixed and moves right.
		/// </summary>
		public double width {
			set {
				right = left + value;
			}
			get {
				return right - left;
			}
		}


		public double height {
			set {
				bottom = top+ value;
			}
			get {
				return bottom - top;
			}
		}


	}
	
	[Serializable]
	public class TBarcode {

   	public string data;
    public BarcodeType type;
   	public double barH;		// base height of barcode
    public double barW;		// base width of narrow bar
   	public double spaceW;	// base width of narrow space
   	public double chargap;	// gap above char
   	public bool text;		// on/off for default text...
   	public bool sSymbol;	// on/off for use of start symbol...
   	public bool eSymbol;	// on/off for use of end symbol.
   	public bool code39se;	// on/off for use of code39 extradefinition...
   	public bool printChChar;	// on/off for printing reserved characters with *_* between(print way)
	
	public bool CheckSymb;	// on/off for check symbol (Code 39 & CODE-11)
	public bool bearers;		// on/off to ITF-14
	
    public eprefix attachment;
    public MacRect BarRect;
    public MacPoint pt;	// upper left corner of barcode in inches...
    public double textHeight;
	public eformat isbnFormat; 	//For ISBN type only
	
	public TBarcode() {
		Init();
	}
	
	/// <summary>
	/// BarRect and textHeight are not copied and keep their defaults.
	/// </summary>
	public TBarcode(TBarcode inBarcode) {
		data = inBarcode.data;
		type = inBarcode.type;
		barH = inBarcode.barH;
		barW = inBarcode.barW;
		spaceW = inBarcode.spaceW;
		chargap = inBarcode.chargap;
		text = inBarcode.text;
		sSymbol = inBarcode.sSymbol;
		eSymbol = inBarcode.eSymbol;
		code39se = inBarcode.code39se;
		printChChar = inBarcode.printChChar;
		CheckSymb = inBarcode.CheckSymb;
		bearers = inBarcode.bearers;
		attachment = inBarcode.attachment;
		isbnFormat = inBarcode.isbnFormat;
		pt = inBarcode.pt;
	}

   	public void Init() {
		// Default data is 11 digits to match the default UPC_A type.
		data = "12345678901";
		type = BarcodeType.UPC_A;
		barH = 1.0;	// base height of barcode
	    // 0.012 inch bar and 0.014 inch space, giving a 0.013 inch average module.
	    barW = 0.6/50;	// base width of narrow bar
	   	spaceW = 0.7/50;	// base width of narrow space
	   	chargap = 1;	// gap above char
	   	text = true;		// on/off for default text...
	   	sSymbol = true;	// on/off for use of start symbol...
	   	eSymbol = true;	// on/off for use of end symbol.
	   	code39se = true;	// on/off for use of code39 extradefinition...
	   	printChChar = true;	// on/off for printing reserved characters with *_* between(print way)
	    CheckSymb = true;	// on/off for check symbol (Code 39 & CODE-11) -- ON by default
		bearers = true;		// on/off to ITF-14 -- ON by default
		attachment = eprefix.prefix978;
				isbnFormat = eformat.x_xxxxxx_xx_x;
	}
	public void setPoint(double inX, double inY)
	{
		// The 0.05 inch shift offsets the -0.05 top and left used by every getBarcodeRect.
		pt.x = inX + 0.05;
        pt.y = inY + 0.05;
	}
}


}
