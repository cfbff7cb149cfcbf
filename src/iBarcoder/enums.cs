namespace iBarcoder
{
	/// <summary>
	/// Values up to 5 (postnet aside) are the types without a data string; DrawBarcode relies on
	/// this order.
	/// </summary>
	public enum BarcodeType
	{
		fima = 1, fimb, fimc, horbars, postnet, UPC_A, UPC_E, EAN_13, EAN_8, ISBN, ISSN, code39,
		code128, codabar, interleaved, ITF_14, MSI, code11, code93, JapanesePostnet
	}

	public enum eprefix { prefix978, prefix979 }

	/// <summary>
	/// Hyphen places in a ten-character ISBN: 'x' a character, '_' a hyphen.
	/// </summary>
	public enum eformat
	{
		x_x_xxxxxxx_x, x_xx_xxxxxx_x, x_xxx_xxxxx_x, x_xxxx_xxxx_x, x_xxxxx_xxx_x, x_xxxxxx_xx_x, x_xxxxxxx_x_x,
		xx_x_xxxxxx_x, xx_xx_xxxxx_x, xx_xxx_xxxx_x, xx_xxxx_xxx_x, xx_xxxxx_xx_x, xx_xxxxxx_x_x,
		xxx_x_xxxxx_x, xxx_xx_xxxx_x, xxx_xxx_xxx_x, xxx_xxxx_xx_x, xxx_xxxxx_x_x,
		xxxx_x_xxxx_x, xxxx_xx_xxx_x, xxxx_xxx_xx_x, xxxx_xxxx_x_x,
		xxxxx_x_xxx_x, xxxxx_xx_xx_x, xxxxx_xxx_x_x
	}

	public enum counterMode { counter, textfileData }
}
