/*
 * Converts a RectangleF to and from the text "x; y; width; height" and lets the property grid
 * expand it into its four parts. ConvertFrom and ConvertTo make the text round trip. GetProperties
 * lists the parts the grid shows, and CreateInstance builds a new rectangle from their edited
 * values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace DrawTools
{
	/// <summary>
	/// Shows a RectangleF as "x; y; width; height", parses it back, and lets the grid expand it
	/// into its parts.
	/// </summary>
	public class RectFTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s == null)
				return base.ConvertFrom(context, culture, value);
			// Example: "1; 2; 30; 40" gives X 1, Y 2, Width 30, Height 40. Parts past the fourth
			// are ignored; fewer than four throws an IndexOutOfRangeException.
			string[] parts = s.Split(';');
			float[] f = new float[4];
			for (int i = 0; i < 4; i++)
				f[i] = float.Parse(parts[i].Trim(), culture);
			return new RectangleF(f[0], f[1], f[2], f[3]);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is RectangleF)
			{
				RectangleF r = (RectangleF)value;
				// "0.###" keeps at most three decimals, so a width of 1.23456 shows as 1.235.
				return String.Format(culture, "{0:0.###}; {1:0.###}; {2:0.###}; {3:0.###}", r.X, r.Y, r.Width, r.Height);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary values)
		{
			// The keys are the names GetProperties returns, and each value is cast to float.
			return new RectangleF((float)values["X"], (float)values["Y"], (float)values["Width"], (float)values["Height"]);
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection all = TypeDescriptor.GetProperties(typeof(RectangleF), attributes);
			// Only these four, in this order, so the grid shows neither Location nor Size.
			return new PropertyDescriptorCollection(new PropertyDescriptor[] { all["X"], all["Y"], all["Width"], all["Height"] });
		}
	}

	/// <summary>
	/// The editor the "Rectangle" entry names. It opens no dialog: the grid edits the rectangle
	/// through RectFTypeConverter.
	/// </summary>
	public class PointFTypeEditor : UITypeEditor
	{
	}
}
