using System;
using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// Draws a Code 39 symbol: '*' start and stop, an optional mod-43 check character, a gap of
    /// chargap narrow spaces between characters, and optional readable text under the bars.
    /// </summary>
    internal class barCode39 : Barcode
    {
        private const int CODE_39_BARS_SPACES_NUMBER = 9;
        private const int CODE_39_CHECK_MODULUS = 43;
        /// <summary>
        /// A character's place in this string is its barsWidth row and its check value. '*' comes
        /// last, past the 43 values a check can take.
        /// </summary>
        private const string CODE_39_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

        // Modules of bar, space, bar, ... for each character: 1 narrow, 3 wide.
        private int[,] barsWidth =
            {
                {1, 1, 1, 3, 3, 1, 3, 1, 1}, //'0'
                {3, 1, 1, 3, 1, 1, 1, 1, 3}, //'1'
                {1, 1, 3, 3, 1, 1, 1, 1, 3}, //'2'
                {3, 1, 3, 3, 1, 1, 1, 1, 1}, //'3'
                {1, 1, 1, 3, 3, 1, 1, 1, 3}, //'4'
                {3, 1, 1, 3, 3, 1, 1, 1, 1}, //'5'
                {1, 1, 3, 3, 3, 1, 1, 1, 1}, //'6'
                {1, 1, 1, 3, 1, 1, 3, 1, 3}, //'7'
                {3, 1, 1, 3, 1, 1, 3, 1, 1}, //'8'
                {1, 1, 3, 3, 1, 1, 3, 1, 1}, //'9'
                {3, 1, 1, 1, 1, 3, 1, 1, 3}, //'A'
                {1, 1, 3, 1, 1, 3, 1, 1, 3}, //'B'
                {3, 1, 3, 1, 1, 3, 1, 1, 1}, //'C'
                {1, 1, 1, 1, 3, 3, 1, 1, 3}, //'D'
                {3, 1, 1, 1, 3, 3, 1, 1, 1}, //'E'
                {1, 1, 3, 1, 3, 3, 1, 1, 1}, //'F'
                {1, 1, 1, 1, 1, 3, 3, 1, 3}, //'G'
                {3, 1, 1, 1, 1, 3, 3, 1, 1}, //'H'
                {1, 1, 3, 1, 1, 3, 3, 1, 1}, //'I'
                {1, 1, 1, 1, 3, 3, 3, 1, 1}, //'J'
                {3, 1, 1, 1, 1, 1, 1, 3, 3}, //'K'
                {1, 1, 3, 1, 1, 1, 1, 3, 3}, //'L'
                {3, 1, 3, 1, 1, 1, 1, 3, 1}, //'M'
                {1, 1, 1, 1, 3, 1, 1, 3, 3}, //'N'
                {3, 1, 1, 1, 3, 1, 1, 3, 1}, //'O'
                {1, 1, 3, 1, 3, 1, 1, 3, 1}, //'P'
                {1, 1, 1, 1, 1, 1, 3, 3, 3}, //'Q'
                {3, 1, 1, 1, 1, 1, 3, 3, 1}, //'R'
                {1, 1, 3, 1, 1, 1, 3, 3, 1}, //'S'
                {1, 1, 1, 1, 3, 1, 3, 3, 1}, //'T'
                {3, 3, 1, 1, 1, 1, 1, 1, 3}, //'U'
                {1, 3, 3, 1, 1, 1, 1, 1, 3}, //'V'
                {3, 3, 3, 1, 1, 1, 1, 1, 1}, //'W'
                {1, 3, 1, 1, 3, 1, 1, 1, 3}, //'X'
                {3, 3, 1, 1, 3, 1, 1, 1, 1}, //'Y'
                {1, 3, 3, 1, 3, 1, 1, 1, 1}, //'Z'
                {1, 3, 1, 1, 1, 1, 3, 1, 3}, //'-'
                {3, 3, 1, 1, 1, 1, 3, 1, 1}, //'.'
                {1, 3, 3, 1, 1, 1, 3, 1, 1}, //' '
                {1, 3, 1, 3, 1, 3, 1, 1, 1}, //'$'
                {1, 3, 1, 3, 1, 1, 1, 3, 1}, //'/'
                {1, 3, 1, 1, 1, 3, 1, 3, 1}, //'+'
                {1, 1, 1, 3, 1, 3, 1, 3, 1}, //'%'
                {1, 3, 1, 1, 3, 1, 3, 1, 1}, //'*'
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
                        inPt.x = inPt.x + mBarcode.chargap * mBarcode.spaceW;
                    }
                    inPt = drawSymbol(g, inPt, Data[i]);
                }
            }

            return OK;
        }

        /// <summary>
        /// Upper-cased data, the check character if enabled, wrapped in '*'. Example: "CODE39"
        /// gives "*CODE39W*".
        /// </summary>
        private string prepareData()
        {
            string Result = mBarcode.data.ToUpperInvariant();

            if (mBarcode.CheckSymb)
            {
                int Sum = 0;
                for (int i = 0; i < Result.Length; i++)
                {
                    Sum = Sum + CODE_39_CHARS.IndexOf(Result[i]);
                }
                Result = Result + CODE_39_CHARS[Sum % CODE_39_CHECK_MODULUS];
            }

            return "*" + Result + "*";
        }

        private MacPoint drawSymbol(Graphics g, MacPoint spt, char inChar)
        {
            int Code = CODE_39_CHARS.IndexOf(inChar);
            double Height = mBarcode.barH;

            if (mBarcode.text)
            {
                // Text sits inside barH, so the bars are shortened by the font height.
                Height = Height - mfont.GetHeight(g);
            }

            for (int i = 0; i < CODE_39_BARS_SPACES_NUMBER; i++)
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
        /// Each readable character is centred under its own symbol. The check character is not
        /// shown; the '*' at each end only while code39se is on.
        /// </summary>
        private void drawText(Graphics g, string data)
        {
            MacPoint Pt = mBarcode.pt;

            Pt.y = mBarcode.pt.y + mBarcode.barH - mfont.GetHeight(g);

            for (int i = 0; i < data.Length; i++)
            {
                string Str = data[i].ToString();
                double Slot = calcBarcodeWidth(Str);
                bool Edge = (i == 0 || i == data.Length - 1);
                if (Edge ? mBarcode.code39se : i <= mBarcode.data.Length)
                {
                    drawCentred(g, Str, Pt.x, Slot, Pt.y);
                }
                Pt.x = Pt.x + Slot + mBarcode.chargap * mBarcode.spaceW;
            }
        }

        /// <summary>
        /// Empty data passes. Lower case is folded as prepareData folds it; '*' is refused since
        /// it marks the ends.
        /// </summary>
        private bool veryfyData()
        {
            string Data = mBarcode.data.ToUpperInvariant();

            for (int i = 0; i < Data.Length; i++)
            {
                int Code = CODE_39_CHARS.IndexOf(Data[i]);
                if (Code < 0 || Code == CODE_39_CHECK_MODULUS)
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
            double Length = (inData.Length - 1) * mBarcode.chargap * mBarcode.spaceW;

            for (int i = 0; i < inData.Length; i++)
            {
                int Code = CODE_39_CHARS.IndexOf(inData[i]);
                for (int j = 0; j < CODE_39_BARS_SPACES_NUMBER; j++)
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
            return "Code39";
        }
    }
}
