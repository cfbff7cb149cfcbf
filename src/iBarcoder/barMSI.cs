using System;
using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// Draws an MSI symbol: each digit as its four bits, most significant first, between start
    /// and stop patterns, with an optional mod-10 (Luhn) check digit and optional readable text
    /// under the bars.
    /// </summary>
    internal class barMSI : Barcode
    {
        private const int MSI_BITS_NUMBER = 4;

        /// <summary>
        /// Modules of bar and space for a 0 bit and a 1 bit. Every bit is three modules, so the
        /// wide element is 2, not 3 as in the other symbologies.
        /// </summary>
        private int[,] barsWidth =
            {
                {1, 2}, //0
                {2, 1}  //1
            };
        // bar, space
        private int[] startWidth = {2, 1};
        // bar, space, bar
        private int[] stopWidth = {1, 2, 1};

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

                inPt = drawElements(g, inPt, startWidth, Height);
                for (int i = 0; i < Data.Length; i++)
                {
                    inPt = drawElements(g, inPt, digitWidth(Data[i]), Height);
                }
                drawElements(g, inPt, stopWidth, Height);
            }

            return OK;
        }

        /// <summary>
        /// Appends the Luhn check digit if enabled: from the right, every other digit starting
        /// with the last is doubled, and the digits of the products are summed. Example: "1234"
        /// gives 8 + 3 + 4 + 1 = 16 and check 4.
        /// </summary>
        private string prepareData()
        {
            string Result = mBarcode.data;

            if (mBarcode.CheckSymb)
            {
                int Sum = 0;
                for (int i = Result.Length - 1, Weight = 2; i >= 0; i--, Weight = 3 - Weight)
                {
                    int Product = (Result[i] - '0') * Weight;
                    Sum = Sum + Product / 10 + Product % 10;
                }
                Result = Result + (char)('0' + (10 - Sum % 10) % 10);
            }

            return Result;
        }

        /// <summary>
        /// The eight elements of a digit's four bits, bar and space by turns.
        /// </summary>
        private int[] digitWidth(char inDigit)
        {
            int[] Widths = new int[2 * MSI_BITS_NUMBER];

            for (int i = 0; i < MSI_BITS_NUMBER; i++)
            {
                int Bit = ((inDigit - '0') >> (MSI_BITS_NUMBER - 1 - i)) & 1;
                Widths[2 * i] = barsWidth[Bit, 0];
                Widths[2 * i + 1] = barsWidth[Bit, 1];
            }
            return Widths;
        }
        /// <summary>
        /// Every encoded digit, the check digit included, centred under its own bits.
        /// </summary>
        private void drawText(Graphics g, string data)
        {
            MacPoint Pt = mBarcode.pt;
            // Each bit is a bar and a space of three modules between them, so all digits are one
            // width.
            double Slot = elementsWidth(digitWidth('0'));

            Pt.x = mBarcode.pt.x + elementsWidth(startWidth);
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
        private bool veryfyData()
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
        /// Uses the same widths as drawBarcode, or the rectangle and text drift from the drawn
        /// bars.
        /// </summary>
        private double calcBarcodeWidth(string inData)
        {
            double Length = elementsWidth(startWidth) + elementsWidth(stopWidth);

            for (int i = 0; i < inData.Length; i++)
            {
                Length = Length + elementsWidth(digitWidth(inData[i]));
            }
            return Length;
        }

        public override MacRect getBarcodeRect(Graphics g)
        {
            return barsRect(veryfyData() ? calcBarcodeWidth(prepareData()) : incorrectDataWidth(g));
        }

        protected override string getBarMark()
        {
            return "MSI";
        }
    }
}
