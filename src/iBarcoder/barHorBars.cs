/*
 * Draws a set of equal horizontal bars, each one inch wide, spread over the height barH in inches.
 * The graphics state is saved and restored, so changing the page unit does not affect the caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace iBarcoder
{
	/// <summary>
	/// Описано рисование штрих-кода Гориз. полосы (штрихи)
	/// </summary>
	internal class barHorBars : Barcode
	{
		private const double HorBarW = (1.0/14);
	    public override bool drawBarcode(Graphics g)
		{
            MacPoint pt = mBarcode.pt; // начальная точка рисования
            // The bar count is barH over two bar heights, rounded. For barH = 1 this gives 8 bars,
            // and the spacing becomes 6/98 inch, so the last bar ends exactly at barH.
            int bars = (int)((mBarcode.barH + HorBarW) / (HorBarW * 2) + 0.5);
            double spW = (mBarcode.barH - HorBarW) / (bars - 1) - HorBarW;

			GraphicsState sourceState = g.Save(); // сохраняем состояние g
			g.PageUnit = GraphicsUnit.Inch;
			g.PageScale = 1;
            
            SolidBrush brush = new SolidBrush(mcolor);

            for (int k = 0; k < bars; k++)
            {
                g.FillRectangle(brush, (float)pt.x, (float)pt.y, 1.0f, (float)HorBarW);
                pt.y += HorBarW + spW; // передвигаем на величину просвета
            }
            brush.Dispose();
            
			g.Restore(sourceState); //восстановливаем состояние g
			return true;
		}


		public override MacRect getBarcodeRect(Graphics g)
		{
			MacRect br;
			br = new MacRect();
			br.setRect( -0.05, -0.05, mBarcode.barH + gBarRectMargin, 1.05);			
			return br;
		}
	}
}
