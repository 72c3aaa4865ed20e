/*
 * Holds one sprite's position, visibility and digit pattern drawn over the screen.
 */
using System;
using System.Windows.Forms;

namespace dotted
{
	public class clsSprite
	{
		public bool bVisible;
		public Int32 iX;
		public Int32 iY;
		public string strPattern;
		public bool bCrushable;
		public Int32 iID;
	}
}
