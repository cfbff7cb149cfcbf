using System.Drawing;

namespace iBarcoder
{
    /// <summary>
    /// An Interleaved 2 of 5 symbol of 14 digits: 13 and the check digit with CheckSymb on, 14 as
    /// given with it off. bearers draws a frame round the whole symbol.
    /// </summary>
    internal class barITF14 : barInterleaved
    {
        /// <summary>
        /// Inside the frame a quiet zone of 10 narrow spaces keeps the frame from joining the start
        /// and stop bars.
        /// </summary>
        protected override double frameWidth()
        {
            return mBarcode.bearers ? 2 * mBarcode.barW + 10 * mBarcode.spaceW : 0;
        }

        protected override void drawBearers(Graphics g, double inWidth, double inHeight)
        {
            SolidBrush Brush = new SolidBrush(mcolor);
            double Thick = 2 * mBarcode.barW;

            base.drawBearers(g, inWidth, inHeight);
            g.FillRectangle(Brush, (float)mBarcode.pt.x, (float)mBarcode.pt.y, (float)Thick, (float)inHeight);
            g.FillRectangle(Brush, (float)(mBarcode.pt.x + inWidth - Thick), (float)mBarcode.pt.y, (float)Thick, (float)inHeight);
            Brush.Dispose();
        }

        protected override bool veryfyData()
        {
            return mBarcode.data.Length == (mBarcode.CheckSymb ? 13 : 14) && base.veryfyData();
        }

        protected override string getBarMark()
        {
            return "ITF-14";
        }
    }
}
