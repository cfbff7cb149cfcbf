using System;
using System.Drawing;

namespace Misc
{
	public class Utils
	{
		/// <summary>
		/// Fills in the angle, in degrees, of the point round the centre and returns their
		/// distance. Screen y grows downwards, so the angle grows clockwise on screen.
		/// </summary>
		public static double GetAngleLenP(Point point, Point center, ref double angle)
		{
			double dx = point.X - center.X;
			double dy = point.Y - center.Y;
			angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Turns the point about the centre as RotateTransform(-angle) turns a shape:
		/// anticlockwise on screen for a positive angle.
		/// </summary>
		public static Point RotatePoint(Point point, Point center, double angle)
		{
			double a = angle * Math.PI / 180.0;
			double dx = point.X - center.X;
			double dy = point.Y - center.Y;
			return new Point(
				center.X + (int)Math.Round(dx * Math.Cos(a) + dy * Math.Sin(a)),
				center.Y + (int)Math.Round(dy * Math.Cos(a) - dx * Math.Sin(a)));
		}
	}
}
