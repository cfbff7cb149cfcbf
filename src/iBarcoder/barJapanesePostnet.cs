/*
 * Draws a Japanese Postnet barcode from millimetre dimensions converted to inches. updateString
 * turns the input into exactly 20 symbols. drawBarcode then draws a start pair, the bars of each
 * symbol, a check symbol from calcCheck and a stop pair, passing the point returned by each
 * drawing call into the next. Every bar goes through drawBar, which takes one of the four shapes
 * in kjapanBar and advances by a fixed pitch, so the width depends only on the bar count.
 */
using System.Drawing;

namespace iBarcoder
{
    internal class barJapanesePostnet:Barcode
    {
        /// <summary>
        /// These dimensions are in millimetres; drawBar and getBarcodeRect multiply them by
        /// kInchIninMillimeter, the inches per millimetre.
        /// </summary>
        private const double kbarHeight = 3.5;
        private const double kbarWidth = 0.60;
        private const double kbarDistance = 1.15;
        private const long kcodeLength = 20;
        private const double kInchIninMillimeter = 0.03937007874015748;

        /// <summary>
        /// Four bar shapes, each given as a height and a top offset in mm: full height, upper,
        /// lower and a short middle bar. The tables below hold 1-based indices into this array, so
        /// every lookup subtracts 1.
        /// </summary>
        public TBar[] kjapanBar = new TBar[] {
		    		new TBar( 3.5, 0.0 ),
		    		new TBar( 2.35, 0.0),
		    		new TBar( 2.35, 1.15),
		    		new TBar( 1.2, 1.15)};
		    long[,] kJapanPostnetDigits = 
					{{1,4,4},	//0
		       {1,1,4},	//1
		       {1,3,2},	//2
		       {3,1,2},	//3
		       {1,2,3},	//4
		       {1,4,1},	//5
		       {3,2,1},	//6
		       {2,1,3},	//7
		       {2,3,1},	//8
		       {4,1,1}};	//9

		    /// <summary>
		    /// Each letter row is a control symbol's three bars followed by a digit's three bars.
		    /// A-J begin like 'a', K-T like 'b' and U-Z like 'c', which matches the pairs
		    /// updateString produces.
		    /// </summary>
		    long[,] kJapanPostnetLetter = 
		      {{3,2,4,1,4,4},		//"A"
		       {3,2,4,1,1,4},		//"B"
		       {3,2,4,1,3,2},		//"C"
		       {3,2,4,3,1,2},		//"D"
		       {3,2,4,1,2,3},		//"E"
		       {3,2,4,1,4,1},		//"F"
		       {3,2,4,3,2,1},		//"G"
		       {3,2,4,2,1,3},		//"H"
		       {3,2,4,2,3,1},		//"I"
		       {3,2,4,4,1,1}, 		//"J"
		       {3,4,2,1,4,4}, 		//"K"
		       {3,4,2,1,1,4},		//"L"
		       {3,4,2,1,3,2},		//"M"
		       {3,4,2,3,1,2},		//"N"
		       {3,4,2,1,2,3},		//"O"
		       {3,4,2,1,4,1},		//"P"
		       {3,4,2,3,2,1},		//"Q"
		       {3,4,2,2,1,3},		//"R"
		       {3,4,2,2,3,1},		//"S"
		       {3,4,2,4,1,1}, 		//"T"
		       {2,3,4,1,4,4}, 		//"U"
		       {2,3,4,1,1,4},		//"V"
		       {2,3,4,1,3,2},		//"W"
		       {2,3,4,3,1,2},		//"X"
		       {2,3,4,1,2,3},		//"Y"
		       {2,3,4,1,4,1}};		//"Z"

		    /// <summary>
		    /// Row 0 is '-' and rows 1-8 are 'a'-'h'. drawCheck uses the same order for check
		    /// values 10 to 18.
		    /// </summary>
		    long[,] kJapanPostnetAddOns = 
					{{4,1,4},	//"-"
		       {3,2,4},	//"a"
		       {3,4,2},	//"b"
		       {2,3,4},	//"c"
		       {4,3,2},	//"d"
		       {2,4,3},	//"e"
		       {4,2,3},	//"f"
		       {4,4,1},	//"g"
		       {1,1,1}};	//"h"


		    /// <summary>
		    /// The start pair is a full bar followed by a lower bar, and the stop pair is the same
		    /// two bars in reverse order.
		    /// </summary>
		    long[] kstart = {1,3};
		    long[] kstop = {3,1};

        public override bool drawBarcode(Graphics g)
        {
            bool OK = false;
            MacPoint inPt = mBarcode.pt;

            string barinData = mBarcode.data;

            // updateString returns either an empty string or exactly 20 symbols. An empty result
            // means no usable characters or too many of them, and nothing is drawn.
            if ((barinData = updateString(barinData)).Length > 0)
            {
                OK = true;
                inPt = drawEdge(g, inPt, true);
                for (int i = 0; i < barinData.Length; i++)
                {
                	inPt = drawSymbol(g, inPt, barinData[i]);
                }
                //
                // draw the final check symbol...
                //
                inPt = drawCheck(g, inPt, calcCheck(barinData));
                //
                // need a stop to mark end of string...
                //
                drawEdge(g, inPt, false);
            }

            return OK;
        }


        //
        // take the requested data, factoring out any non-digits...
        //
        private string updateString(string instring)
        {
            string outString = "";

            if ((instring != null) && (instring.Length > 0))
            {
                for (int i = 0; i < instring.Length; i++)
                {
                    // Digits and '-' are copied as they are; characters other than A-Z are dropped
                    // without notice.
                    if ((instring[i] <= '9') && (instring[i] >= '0') || (instring[i] == '-'))
                    {
                        outString = outString + instring[i];
                    }
                    else if ((instring[i] <= 'Z') && (instring[i] >= 'A'))
                    {
                        // Each letter becomes two symbols: 'a', 'b' or 'c' for its group, then its
                        // position in that group as a digit. Example: "A1" becomes 'a', '0', '1',
                        // followed by 17 'd's of padding.
                        if (instring[i] <= 'J')
                        {
                            outString = outString + 'a';
                            outString = outString + (char)((instring[i] - 65) + 0x30);
                            
                        }
                        else if (instring[i] <= 'T')
                        {
                            outString = outString + 'b';
                            outString = outString + (char)((instring[i] - 75) + 0x30);

                        }
                        else
                        {
                            outString = outString + 'c';
                            outString = outString + (char)((instring[i] - 85) + 0x30);
                        }
                    }
                    // The length is checked after each input character. Because a letter adds two
                    // symbols, the output can pass 20 here; it is then cleared and the loop stops.
                    if (outString.Length > kcodeLength)
                    {
                        outString = "";
                        break;
                    }
                }
            }
            if (outString.Length > 0)
            {
                //
                // must pad with 'd's...
                //
                while (outString.Length < kcodeLength)
                {
                    outString = outString + 'd';
                }
            }
            return outString;
        }


        //
        // Draws the start/stop segment frame...
        //
        private MacPoint drawEdge(Graphics g, MacPoint inPt, bool inStart)
        {
            if (inStart == true)
            {
                inPt = drawBar(g, inPt, kjapanBar[kstart[0] - 1]);
                inPt = drawBar(g, inPt, kjapanBar[kstart[1] - 1]);

            }
            else
            {
                inPt = drawBar(g, inPt, kjapanBar[kstop[0] - 1]);
                inPt = drawBar(g, inPt, kjapanBar[kstop[1] - 1]);
            }
            //
            // return point always points to beginning of next draw area...
            //
            return inPt;
        }


        //
        // take incoming symbol and draw all bars...
        //
        private MacPoint drawSymbol(Graphics g, MacPoint inPt, char inChar)
        {
            // A character outside every branch draws nothing and returns the point unchanged.
            int code = (inChar - 0x30);
            if ((inChar <= '9') && (inChar >= '0'))
            {
              // is 0-9...
                for (int i = 0; i < 3; i++)
                {
                    // loop to go through all three bars...
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetDigits[code, i] - 1]);
                }
            }
            else if ((inChar <= 'Z') && (inChar >= 'A'))
            {
              // is a letter...
                code = (inChar - 0x41);
                for (int i = 0; i < 6; i++)
                {
                    // loop to go through all six bars...
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetLetter[code, i] - 1]);
                }
            }
            else if ((inChar <= 'h') && (inChar >= 'a'))
            {
              // is a-h...
                code = (inChar - 0x61 + 1);
                for (int i = 0; i < 3; i++)
                {
                    // loop to go through all three bars...
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetAddOns[code, i] - 1]);
                }
            }
            else if (inChar == '-')
            {
                for (int i = 0; i < 3; i++)
                {
                    // loop to go through all three bars...
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetAddOns[0, i] - 1]);
                }
            }


            return inPt;
        }


        //
        // Base routine to take data and draw a specific bar...
        //
        private MacPoint drawBar(Graphics g, MacPoint inPt, TBar inBar)
        {
            SolidBrush solbrush = new SolidBrush(mcolor);

            // Every bar has the same width; only its top offset and height vary.
            g.FillRectangle(solbrush, (float)( inPt.x ), (float)(inPt.y + (inBar.vorigin * kInchIninMillimeter)), (float)((kbarWidth * kInchIninMillimeter)), (float)(inBar.height * kInchIninMillimeter));
            solbrush.Dispose();

            // The pen moves by the fixed 1.15 mm pitch rather than by bar width, so each gap is
            // the pitch minus the 0.6 mm bar width.
            inPt.x = inPt.x + (kbarDistance * kInchIninMillimeter);

            return inPt;
        }


        //
        // draw the special check bit...
        //
        private MacPoint drawCheck(Graphics g, MacPoint inPt, int inNum)
        {
            // A value outside 0-18 draws no bars and leaves the point unchanged.
            for (int i = 0; i < 3; i++)
            {
                // loop to draw all three bars...
                //
                if ((inNum >= 0) && (inNum <= 9))
                {
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetDigits[inNum, i] - 1]);

                }
                else if ((inNum > 9) && (inNum < 19))
                {
                    inPt = drawBar(g, inPt, kjapanBar[kJapanPostnetAddOns[inNum - 10, i] - 1]);
                }
            }
            return inPt;
        }


        //
        // This will take the string as was given, and figure out the
        // correct check symbol...
        //
        private int calcCheck(string inData)
        {
            int outdata = 0;
            char code;

            // Exactly 20 characters are read, so the string must be the padded output of
            // updateString. Here 'a'-'h' count as 11 to 18; for 'a01' plus 17 'd's the sum is
            // 11+0+1+17*14 = 250, which gives 16, drawn as 'f'.
            for (int i = 0; i < kcodeLength; i++)
            {
                code = inData[i];
                if ((code <= '9') && (code >= '0'))
                {
                    outdata = outdata + (code - 0x30);
                }
                else if (code == '-')
                {
                    outdata = outdata + 10;
                }
                else if ((code <= 'h') && (code >= 'a'))
                {
                    outdata = outdata + ((code - 0x61) + 11);
                }
            }
            // Distance up to the next multiple of 19, 0 when the sum is one. Example: a sum of 100
            // gives 6*19 - 100 = 14, drawn as 'd'.
            outdata = (19 - outdata % 19) % 19;
            return outdata;
        }


        public override MacRect getBarcodeRect(Graphics g)
        {
            MacRect Rect = new MacRect();

            // Two start bars, 20 symbols of 3 bars, 3 check bars and 2 stop bars make 67 bars.
            // That is 66 pitches plus one bar width, or 76.5 mm, whatever the data.
            double Width = kbarDistance * 66 + kbarWidth;

            Rect.setRect(-0.05, -0.05, kbarHeight * kInchIninMillimeter + gBarRectMargin, Width * kInchIninMillimeter + gBarRectMargin);

            return Rect;
        }

        protected override string getBarMark()
        {
            return "Japanese Postnet";
        }
		
		/// <summary>
		/// Holds a bar's height and top offset, both in millimetres.
		/// </summary>
		public class TBar {
		
			public double height;
			public double vorigin;
			
			public TBar(double inH, double inV) {
						
				height = inH;
				vorigin = inV;
				
			}
		
		}
		
    }
}
