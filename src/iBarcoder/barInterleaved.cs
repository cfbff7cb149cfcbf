using System;
using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// Draws an Interleaved 2 of 5 symbol: digit pairs, the first digit in the bars and the second
    /// in the spaces, between start and stop patterns, with an optional mod-10 check digit,
    /// optional bearer bars and optional readable text under the bars.
    /// </summary>
    internal class barInterleaved : Barcode
    {
        private const int INTERLEAVED_ELEMENTS_NUMBER = 5;

        // Modules of the five elements of each digit: 1 narrow, 3 wide.
        private int[,] barsWidth =
            {
                {1, 1, 3, 3, 1}, //'0'
                {3, 1, 1, 1, 3}, //'1'
                {1, 3, 1, 1, 3}, //'2'
                {3, 3, 1, 1, 1}, //'3'
                {1, 1, 3, 1, 3}, //'4'
                {3, 1, 3, 1, 1}, //'5'
                {1, 3, 3, 1, 1}, //'6'
                {1, 1, 1, 3, 3}, //'7'
                {3, 1, 1, 3, 1}, //'8'
                {1, 3, 1, 3, 1}  //'9'
            };
        // bar, space, bar, space
        private int[] startWidth = {1, 1, 1, 1};
        // bar, space, bar
        private int[] stopWidth = {3, 1, 1};

        public override bool drawBarcode(Graphics g)
        {
            bool OK = false;

            if (OK = veryfyData())
            {
                string Data = prepareData();
                MacPoint inPt = mBarcode.pt;
                double Height = mBarcode.barH;

                if (mBarcode.text)
                {
                    // Text sits inside barH, so the bars are shortened by the font height.
                    Height = Height - mfont.GetHeight(g);
                    drawText(g, Data);
                }
                if (mBarcode.bearers)
                {
                    drawBearers(g, calcBarcodeWidth(Data) + 2 * frameWidth(), Height);
                }

                inPt.x = inPt.x + frameWidth();
                inPt = drawElements(g, inPt, startWidth, Height);
                for (int i = 0; i < Data.Length; i += 2)
                {
                    inPt = drawElements(g, inPt, pairWidth(Data[i], Data[i + 1]), Height);
                }
                drawElements(g, inPt, stopWidth, Height);
            }

            return OK;
        }

        /// <summary>
        /// The check digit if enabled, then a leading 0 when the count is odd, since digits go in
        /// pairs. Weights are 3 and 1 from the right, so the 0 leaves the check unchanged.
        /// Example: "1234567" gets check 0 and needs no padding.
        /// </summary>
        private string prepareData()
        {
            string Result = mBarcode.data;

            if (mBarcode.CheckSymb)
            {
                int Sum = 0;
                for (int i = Result.Length - 1, Weight = 3; i >= 0; i--, Weight = 4 - Weight)
                {
                    Sum = Sum + (Result[i] - '0') * Weight;
                }
                Result = Result + (char)('0' + (10 - Sum % 10) % 10);
            }
            if (Result.Length % 2 != 0)
            {
                Result = "0" + Result;
            }

            return Result;
        }

        /// <summary>
        /// Space left of the start and right of the stop; the symbol itself starts after it.
        /// </summary>
        protected virtual double frameWidth()
        {
            return 0;
        }

        /// <summary>
        /// Bars of twice barW along the top and bottom of the symbol, over the ends of the bars.
        /// </summary>
        protected virtual void drawBearers(Graphics g, double inWidth, double inHeight)
        {
            SolidBrush Brush = new SolidBrush(mcolor);
            double Thick = 2 * mBarcode.barW;

            g.FillRectangle(Brush, (float)mBarcode.pt.x, (float)mBarcode.pt.y, (float)inWidth, (float)Thick);
            g.FillRectangle(Brush, (float)mBarcode.pt.x, (float)(mBarcode.pt.y + inHeight - Thick), (float)inWidth, (float)Thick);
            Brush.Dispose();
        }

        /// <summary>
        /// The ten elements of a digit pair, bar and space by turns.
        /// </summary>
        private int[] pairWidth(char inBars, char inSpaces)
        {
            int[] Widths = new int[2 * INTERLEAVED_ELEMENTS_NUMBER];

            for (int i = 0; i < INTERLEAVED_ELEMENTS_NUMBER; i++)
            {
                Widths[2 * i] = barsWidth[inBars - '0', i];
                Widths[2 * i + 1] = barsWidth[inSpaces - '0', i];
            }
            return Widths;
        }
        /// <summary>
        /// Every encoded digit, check and padding included, centred in its half of its pair.
        /// </summary>
        private void drawText(Graphics g, string data)
        {
            MacPoint Pt = mBarcode.pt;
            // Every pair has two wide bars and two wide spaces, so all pairs are one width.
            double Slot = elementsWidth(pairWidth('0', '0')) / 2;

            Pt.x = mBarcode.pt.x + frameWidth() + elementsWidth(startWidth);
            Pt.y = mBarcode.pt.y + mBarcode.barH - mfont.GetHeight(g);

            for (int i = 0; i < data.Length; i++)
            {
                string Str = data[i].ToString();
                drawCentred(g, Str, Pt.x, Slot, Pt.y);
                Pt.x = Pt.x + Slot;
            }
        }

        /// <summary>
        /// Digits only; empty data passes.
        /// </summary>
        protected virtual bool veryfyData()
        {
            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                if (mBarcode.data[i] < '0' || mBarcode.data[i] > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The symbol from start to stop, without frameWidth. Uses the same widths as
        /// drawBarcode, or the rectangle and text drift from the drawn bars.
        /// </summary>
        private double calcBarcodeWidth(string inData)
        {
            double Length = elementsWidth(startWidth) + elementsWidth(stopWidth);

            for (int i = 0; i < inData.Length; i += 2)
            {
                Length = Length + elementsWidth(pairWidth(inData[i], inData[i + 1]));
            }
            return Length;
        }

        public override MacRect getBarcodeRect(Graphics g)
        {
            return barsRect(veryfyData() ? calcBarcodeWidth(prepareData()) + 2 * frameWidth() : incorrectDataWidth(g));
        }

        protected override string getBarMark()
        {
            return "Interleaved 2 of 5";
        }
    }
}
