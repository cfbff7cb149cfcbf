/*
 * Draws a Code 11 barcode from data made of digits and dashes. drawBarcode validates the data.
 * prepareData then adds optional check characters and wraps the string in start and stop markers,
 * and drawSymbol paints each character from left to right, passing the advanced pen point from one
 * call to the next. calcBarcodeWidth repeats drawSymbol's width rules without drawing, so the text
 * cells in drawText and the bounding box in getBarcodeRect match the painted bars. All of these
 * read the same mBarcode settings and the same barsWidth table.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace iBarcoder
{
    internal class barCode11:Barcode
    {
        #region Fields...
      
        /// <summary>
        /// Each barsWidth row holds six entries that alternate bar and space, so every character is
        /// three bars and three spaces. Every row ends in a narrow space, which separates it from
        /// the next character.
        /// </summary>
        private const int CODE_11_BARS_SPACES_NUMBER = 6;
        /// <summary>
        /// The start and stop markers are char values outside '0'-'9' and '-', so validated data
        /// can never be mistaken for them. drawSymbol and calcBarcodeWidth map them to rows 11 and
        /// 12.
        /// </summary>
        private const int CODE_11_START_CODE = 136;
        private const int CODE_11_STOP_CODE = 138;
        /// <summary>
        /// Besides being the check modulus, this value is also used as the table row for the start
        /// character.
        /// </summary>
        private const int CODE_11_CHECK_MODULUS = 11;

        // [code][1-wide to X1, -1-wide tp X1, 1-wide to X2, -1-wide to X2,
        // 1-wide to X3, -1-wide to X3]
        //indices 11 (CODE_11_START_CODE) & 12 (CODE_11_STOP_CODE) - Start/End code
        private int[,] barsWidth =
            {
                {2, -2, 2, -2, 4, -2}, //'0'
                {4, -2, 2, -2, 4, -2}, //'1'
                {2, -4, 2, -2, 4, -2}, //'2'
                {4, -4, 2, -2, 2, -2}, //'3'
                {2, -2, 4, -2, 4, -2}, //'4'
                {4, -2, 4, -2, 2, -2}, //'5'
                {2, -4, 4, -2, 2, -2}, //'6'
                {2, -2, 2, -4, 4, -2}, //'7'
                {4, -2, 2, -4, 2, -2}, //'8'
                {4, -2, 2, -2, 2, -2}, //'9'
                {2, -2, 4, -2, 2, -2}, //'-'
                {2, -2, 4, -4, 2, -2}, // START
                {2, -2, 4, -4, 2, -2}  //STOP
            };
        #endregion

        public override bool drawBarcode(Graphics g)
        {
            bool OK = false;

            // Empty data passes validation, so a symbol holding only start, stop and any check
            // characters can still be drawn. Any invalid character means nothing is drawn and
            // false is returned.
            if (OK = veryfyData())
            {
                string Data = null;

                // MacPoint is a struct, so inPt is a copy. Each drawSymbol call returns the point
                // moved past its character, and that point becomes the next origin.
                MacPoint inPt = mBarcode.pt;

                Data = prepareData();

                // When text is on, drawSymbol shortens every bar by the font height, which leaves
                // room for this text row below the bars.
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

        #region Private Methods...

        private string prepareData()
        {
            string Result = mBarcode.data;

            if (mBarcode.CheckSymb)
            {
                // The first check character weighs the data 1 to 10. A second, weighing data plus
                // the first check 1 to 9, is added only when that string exceeds 10 characters.
                Result = Result + getCheckChar(Result, 10);
                if (Result.Length > 10)
                {
                    Result = Result + getCheckChar(Result, 9);
                }
            }

            // The markers are added after the check characters, so they never take part in the
            // checksum.
            Result = Result.Insert(0, new String((char)CODE_11_START_CODE, 1));
            Result = Result + (char)CODE_11_STOP_CODE;

            return Result;
        }

        private int calcCheckSum(string indata, int inMaxWeight)
        {
            int Sum = 0;
            int Digit;

            int Weight = 1;

            // Weights run 1,2,3,... from the rightmost character and wrap back to 1 after
            // inMaxWeight. Example: "123" gives 3*1 + 2*2 + 1*3 = 10, and 10 mod 11 is 10, drawn
            // as '-'.
            for (int i = indata.Length - 1; i >= 0; i--)
            {
                if (indata[i] == '-')
                {
                    Digit = 10;
                }
                else
                {
                    // Subtracting 48 maps '0'..'9' to 0..9. Only digits, '-' and the first check
                    // character reach this line.
                    Digit = indata[i] - 48;
                }
                Sum = Sum + Digit * Weight;
                Weight = Weight % inMaxWeight + 1;
            }
            Sum = Sum % CODE_11_CHECK_MODULUS;

            return Sum;
        }

        private char getCheckChar(string indata, int inMaxWeight)
        {
            int CheckSum = 0;
            char CheckChar = ' ';

            CheckSum = calcCheckSum(indata, inMaxWeight);

            // A sum of 10 is written as '-'.
            if (CheckSum == 10)
                CheckChar = '-';
            else
                CheckChar = (char)(CheckSum + 0x30);

            return CheckChar;
        }


        public MacPoint drawSymbol(Graphics g, MacPoint spt, char inChar)
        {
            int index = 0;
            int Code = 0;
            double Height = mBarcode.barH;
            double Wide;
            // Base and Add turn a table width of 4 into a wide element: a wide bar is 2*Base + Add
            // and a wide space is 2*Base - Add. With barW 0.012 and spaceW 0.014, Base is 0.013
            // and Add is -0.001, which gives a 0.025 wide bar and a 0.027 wide space.
            double Base = ((mBarcode.barW + mBarcode.spaceW)) / 2;
            double Add = ((mBarcode.barW - mBarcode.spaceW)) / 2;

            if (mBarcode.text)
            { //Reduce code length
                Height = Height - mfont.GetHeight(g);
            }

            // Code starts at 0, so a character that matches none of these tests is drawn with row
            // 0.
            if ((inChar >= '0') && (inChar <= '9'))
                Code = inChar - 0x30;
            if (inChar == '-')
                Code = 10;
            if (inChar == CODE_11_START_CODE)
                Code = CODE_11_CHECK_MODULUS;
            if (inChar == CODE_11_STOP_CODE)
                Code = 12;

            for (int i = 0; i < CODE_11_BARS_SPACES_NUMBER; i++)
            {
                // Integer division maps table values 2 and -2 to 1 (narrow) and 4 and -4 to 2
                // (wide).
                index = Abs(barsWidth[Code, i] / 2);

                if (index == 1)
                {
                    Wide = mBarcode.barW;
                }
                else
                {
                    Wide = index * Base + Add;
                }

                // Only positive entries are painted; spaces just move the pen.
                if (barsWidth[Code, i] > 0)
                {
                    using (SolidBrush brush = new SolidBrush(mcolor))
                        g.FillRectangle(brush, (float)(spt.x), (float)(spt.y), (float)Wide, (float)Height);
                }
                else
                {
                    Wide = Abs(barsWidth[Code, i] / 2) * mBarcode.spaceW;

                    if (index == 1)
                    {
                        Wide = mBarcode.spaceW;
                    }
                    else
                    {
                        Wide = index * Base - Add;
                    }
                }

                // The pen moves by the element's width whether it is a bar or a space.
                spt.x = spt.x + Wide;
            }

            return spt;
        }

        public void drawText(Graphics g, String data)
        {
            // One text cell for each character drawn between start and stop, whatever the end
            // symbol setting.
            int ncode = data.Length - 2;
            MacPoint Pt = mBarcode.pt;

            // The total width includes the start and stop characters but is spread only over the
            // characters between them, check characters included. Each text cell is therefore
            // wider than its own symbol.
            double posn = calcBarcodeWidth(data);

            double koeff = posn / ncode;

            // The text row starts where the shortened bars end, so bars and text together fill
            // barH.
            Pt.y = mBarcode.pt.y + mBarcode.barH - mfont.GetHeight(g);

            for (int i = 1; i < data.Length - 1; i++)
            {
                drawCentred(g, new String(new char[] { data[i] }), Pt.x, koeff, Pt.y);

                Pt.x = Pt.x + koeff;
            }
        }

        private bool veryfyData()
        {
            //Check data chars 0-9,-

            for (int i = 0; i < mBarcode.data.Length; i++)
            {
                char _char = (char)mBarcode.data[i];

                // Only the raw data is checked here; prepareData adds the start, stop and check
                // characters later.
                bool OK = ((_char >= '0' && _char <= '9') || _char == '-');

                if (!OK)
                {
                    return false;
                }
            }
            return true;
        }

        private double calcBarcodeWidth(string inData)
        {
            double Length = 0;

            int Index = 0;
            int Wide = 0;

            char Data;

            double Base = (mBarcode.barW + mBarcode.spaceW) / 2;
            double Add = (mBarcode.barW - mBarcode.spaceW) / 2;


            for (int i = 0; i < inData.Length; i++)
            {
                Data = inData[i];

                // This uses the same character-to-row mapping and the same narrow and wide
                // formulas as drawSymbol. For valid input, the sum therefore equals the distance
                // drawSymbol advances over the whole string.
                if ((Data >= '0') && (Data <= '9'))
                    Index = Data - 0x30;
                if (Data == '-')
                    Index = 10;
                if (Data == CODE_11_START_CODE)
                    Index = CODE_11_CHECK_MODULUS;
                if (Data == CODE_11_STOP_CODE)
                    Index = 12;

                for (int j = 0; j < CODE_11_BARS_SPACES_NUMBER; j++)
                {
                    Wide = Abs(barsWidth[Index, j] / 2);

                    if (Wide == 1)
                    {
                        Length = Length + (barsWidth[Index, j] > 0 ? mBarcode.barW : mBarcode.spaceW);
                    }
                    else
                    {
                        Length = Length + (barsWidth[Index, j] > 0 ? Wide * Base + Add : Wide * Base - Add);
                    }
                }
            }

            return Length;
        }


        public override MacRect getBarcodeRect(Graphics g)
        {
            MacRect Rect = new MacRect();

            double Height = mBarcode.barH;
            double bLength = 0;

            if (veryfyData())
            {
                bLength = calcBarcodeWidth(prepareData());
            }
            else
            {

                // Page units are switched to inches only while the error text is measured. The
                // saved state is then restored, so the caller's units stay unchanged.
                GraphicsState Gst = g.Save();
                g.PageUnit = GraphicsUnit.Inch;
                g.PageScale = 1.0f;
                string Str = "Code11 Incorrect Data";

                bLength = incorrectDataWidth(g);
                g.Restore(Gst);
            }

            // setRect takes top, left, bottom, right, so Height and bLength become the bottom and
            // right edges. Height is not raised for text, because text is drawn inside barH.
            Rect.setRect(-0.05, -0.05, Height + gBarRectMargin, bLength + gBarRectMargin);

            return Rect;
        }

        private int Abs(int inValue)
        {
            if (inValue < 0)
                return -inValue;

            return inValue;
        }

        protected override string getBarMark()
        {
            return "Code11";
        }
        #endregion
    }

}
