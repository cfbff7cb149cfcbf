using System;
using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// Draws a Codabar symbol: start and stop A-D, an optional mod-16 check character before the
    /// stop, a narrow space between characters, and optional readable text under the bars.
    /// </summary>
    internal class barCodabar : Barcode
    {
        private const int CODABAR_BARS_SPACES_NUMBER = 7;
        private const int CODABAR_CHECK_MODULUS = 16;
        /// <summary>
        /// A character's place in this string is its barsWidth row and its check value. A-D, from
        /// CODABAR_CHECK_MODULUS on, are only start and stop characters.
        /// </summary>
        private const string CODABAR_CHARS = "0123456789-$:/.+ABCD";

        // Modules of bar, space, bar, ... for each character: 1 narrow, 3 wide.
        private int[,] barsWidth =
            {
                {1, 1, 1, 1, 1, 3, 3}, //'0'
                {1, 1, 1, 1, 3, 3, 1}, //'1'
                {1, 1, 1, 3, 1, 1, 3}, //'2'
                {3, 3, 1, 1, 1, 1, 1}, //'3'
                {1, 1, 3, 1, 1, 3, 1}, //'4'
                {3, 1, 1, 1, 1, 3, 1}, //'5'
                {1, 3, 1, 1, 1, 1, 3}, //'6'
                {1, 3, 1, 1, 3, 1, 1}, //'7'
                {1, 3, 3, 1, 1, 1, 1}, //'8'
                {3, 1, 1, 3, 1, 1, 1}, //'9'
                {1, 1, 1, 3, 3, 1, 1}, //'-'
                {1, 1, 3, 3, 1, 1, 1}, //'$'
                {3, 1, 1, 1, 3, 1, 3}, //':'
                {3, 1, 3, 1, 1, 1, 3}, //'/'
                {3, 1, 3, 1, 3, 1, 1}, //'.'
                {1, 1, 3, 1, 3, 1, 3}, //'+'
                {1, 1, 3, 3, 1, 3, 1}, //'A'
                {1, 3, 1, 3, 1, 1, 3}, //'B'
                {1, 1, 1, 3, 1, 3, 3}, //'C'
                {1, 1, 1, 3, 3, 3, 1}, //'D'
            };

        public override bool drawBarcode(Graphics g)
        {
            bool OK = false;

            if (OK = veryfyData())
            {
                string Data = prepareData();
                MacPoint inPt = mBarcode.pt;

                if (mBarcode.text)
                {
                    drawText(g, Data);
                }
                for (int i = 0; i < Data.Length; i++)
                {
                    if (i > 0)
                    {
                        inPt.x = inPt.x + mBarcode.spaceW;
                    }
                    inPt = drawSymbol(g, inPt, Data[i]);
                }
            }

            return OK;
        }

        private bool isStartStop(char inChar)
        {
            return CODABAR_CHARS.IndexOf(inChar) >= CODABAR_CHECK_MODULUS;
        }

        /// <summary>
        /// Start and stop come from the data's ends where it has them, else A and B. The check
        /// makes the sum of all values, start and stop included, a multiple of 16. Example:
        /// "A40156B" sums to 49 and gets '+' (15).
        /// </summary>
        private string prepareData()
        {
            string Result = mBarcode.data;
            char Start = 'A';
            char Stop = 'B';

            if (Result.Length > 0 && isStartStop(Result[0]))
            {
                Start = Result[0];
                Result = Result.Substring(1);
            }
            if (Result.Length > 0 && isStartStop(Result[Result.Length - 1]))
            {
                Stop = Result[Result.Length - 1];
                Result = Result.Substring(0, Result.Length - 1);
            }
            Result = Start + Result;

            if (mBarcode.CheckSymb)
            {
                int Sum = CODABAR_CHARS.IndexOf(Stop);
                for (int i = 0; i < Result.Length; i++)
                {
                    Sum = Sum + CODABAR_CHARS.IndexOf(Result[i]);
                }
                Result = Result + CODABAR_CHARS[(CODABAR_CHECK_MODULUS - Sum % CODABAR_CHECK_MODULUS) % CODABAR_CHECK_MODULUS];
            }

            return Result + Stop;
        }

        private MacPoint drawSymbol(Graphics g, MacPoint spt, char inChar)
        {
            int Code = CODABAR_CHARS.IndexOf(inChar);
            double Height = mBarcode.barH;

            if (mBarcode.text)
            {
                // Text sits inside barH, so the bars are shortened by the font height.
                Height = Height - mfont.GetHeight(g);
            }

            for (int i = 0; i < CODABAR_BARS_SPACES_NUMBER; i++)
            {
                // Even places are bars, odd places spaces.
                double Wide = elementWidth(barsWidth[Code, i], i % 2 == 0);
                if (i % 2 == 0)
                {
                    using (SolidBrush brush = new SolidBrush(mcolor))
                        g.FillRectangle(brush, (float)spt.x, (float)spt.y, (float)Wide, (float)Height);
                }
                spt.x = spt.x + Wide;
            }

            return spt;
        }

        /// <summary>
        /// Characters differ in width, so each readable one is centred under its own symbol.
        /// Start, stop and check characters are not shown.
        /// </summary>
        private void drawText(Graphics g, string data)
        {
            MacPoint Pt = mBarcode.pt;
            int Last = data.Length - (mBarcode.CheckSymb ? 3 : 2);

            Pt.y = mBarcode.pt.y + mBarcode.barH - mfont.GetHeight(g);

            for (int i = 0; i <= Last; i++)
            {
                string Str = data[i].ToString();
                double Slot = calcBarcodeWidth(Str);
                if (i > 0)
                {
                    drawCentred(g, Str, Pt.x, Slot, Pt.y);
                }
                Pt.x = Pt.x + Slot + mBarcode.spaceW;
            }
        }

        /// <summary>
        /// Empty data passes. A-D are refused anywhere but at the ends.
        /// </summary>
        private bool veryfyData()
        {
            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                char Ch = mBarcode.data[i];
                bool OK = CODABAR_CHARS.IndexOf(Ch) >= 0
                    && (!isStartStop(Ch) || i == 0 || i == mBarcode.data.Length - 1);
                if (!OK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Must use the same widths and gaps as drawBarcode, or the rectangle and text slots
        /// drift from the drawn bars.
        /// </summary>
        private double calcBarcodeWidth(string inData)
        {
            double Length = (inData.Length - 1) * mBarcode.spaceW;

            for (int i = 0; i < inData.Length; i++)
            {
                int Code = CODABAR_CHARS.IndexOf(inData[i]);
                for (int j = 0; j < CODABAR_BARS_SPACES_NUMBER; j++)
                {
                    Length = Length + elementWidth(barsWidth[Code, j], j % 2 == 0);
                }
            }

            return Length;
        }

        public override MacRect getBarcodeRect(Graphics g)
        {
            return barsRect(veryfyData() ? calcBarcodeWidth(prepareData()) : incorrectDataWidth(g));
        }

        protected override string getBarMark()
        {
            return "Codabar";
        }
    }
}
