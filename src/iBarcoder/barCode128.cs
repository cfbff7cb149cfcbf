using System;
using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// Draws a Code 128 symbol in code set B: start, the printable ASCII data, the optional mod-103
    /// check character, the stop pattern and optional readable text under the bars.
    /// </summary>
    internal class barCode128 : Barcode
    {
        private const int CODE_128_START_B = 104;
        private const int CODE_128_STOP = 106;
        private const int CODE_128_CHECK_MODULUS = 103;

        /// <summary>
        /// Modules of bar, space, bar, ... indexed by symbol value; each symbol is 11 modules and
        /// the stop, the last row, 13 with its final bar.
        /// </summary>
        private string[] barsWidth =
            {
                "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312",
                "132212", "221213", "221312", "231212", "112232", "122132", "122231", "113222",
                "123122", "123221", "223211", "221132", "221231", "213212", "223112", "312131",
                "311222", "321122", "321221", "312212", "322112", "322211", "212123", "212321",
                "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
                "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121",
                "313121", "211331", "231131", "213113", "213311", "213131", "311123", "311321",
                "331121", "312113", "312311", "332111", "314111", "221411", "431111", "111224",
                "111422", "121124", "121421", "141122", "141221", "112214", "112412", "122114",
                "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
                "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112",
                "421211", "212141", "214121", "412121", "111143", "111341", "131141", "114113",
                "114311", "411113", "411311", "113141", "114131", "311141", "411131", "211412",
                "211214", "211232", "2331112"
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
                    inPt = drawSymbol(g, inPt, Data[i]);
                }
            }

            return OK;
        }

        /// <summary>
        /// Symbol values as chars: start B, data, the check with CheckSymb on, stop. The check is
        /// the start value plus each data value times its place, modulo 103. Example: "AB" gives
        /// values 104, 33, 34 and check (104 + 33 + 68) % 103 = 102.
        /// </summary>
        private string prepareData()
        {
            string Result = ((char)CODE_128_START_B).ToString();
            int Sum = CODE_128_START_B;

            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                Result = Result + (char)(mBarcode.data[i] - ' ');
                Sum = Sum + (mBarcode.data[i] - ' ') * (i + 1);
            }
            if (mBarcode.CheckSymb)
            {
                Result = Result + (char)(Sum % CODE_128_CHECK_MODULUS);
            }

            return Result + (char)CODE_128_STOP;
        }

        private MacPoint drawSymbol(Graphics g, MacPoint spt, char inValue)
        {
            double Height = mBarcode.barH;

            if (mBarcode.text)
            {
                // Text sits inside barH, so the bars are shortened by the font height.
                Height = Height - mfont.GetHeight(g);
            }

            return drawElements(g, spt, symbolWidths(inValue), Height);
        }

        /// <summary>
        /// The module counts of a symbol's row, bar first.
        /// </summary>
        private int[] symbolWidths(char inValue)
        {
            string Row = barsWidth[inValue];
            int[] Widths = new int[Row.Length];

            for (int i = 0; i < Row.Length; i++)
            {
                Widths[i] = Row[i] - '0';
            }
            return Widths;
        }

        /// <summary>
        /// Centres each data character under its symbol, between the start and the check or stop.
        /// </summary>
        private void drawText(Graphics g, string data)
        {
            MacPoint Pt = mBarcode.pt;
            double Slot = calcBarcodeWidth(data.Substring(1, 1));

            Pt.x = mBarcode.pt.x + calcBarcodeWidth(data.Substring(0, 1));
            Pt.y = mBarcode.pt.y + mBarcode.barH - mfont.GetHeight(g);

            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                string Str = mBarcode.data[i].ToString();
                drawCentred(g, Str, Pt.x, Slot, Pt.y);
                Pt.x = Pt.x + Slot;
            }
        }

        /// <summary>
        /// Printable ASCII, space to '~'; empty data passes.
        /// </summary>
        private bool veryfyData()
        {
            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                if (mBarcode.data[i] < ' ' || mBarcode.data[i] > '~')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same widths as drawSymbol, or the rectangle and text drift from the drawn bars.
        /// </summary>
        private double calcBarcodeWidth(string inData)
        {
            double Length = 0;

            for (int i = 0; i < inData.Length; i++)
            {
                Length = Length + elementsWidth(symbolWidths(inData[i]));
            }
            return Length;
        }

        public override MacRect getBarcodeRect(Graphics g)
        {
            return barsRect(veryfyData() ? calcBarcodeWidth(prepareData()) : incorrectDataWidth(g));
        }

        protected override string getBarMark()
        {
            return "Code128";
        }
    }
}
