using System;
using System.Windows.Forms;

namespace dotted
{
    public class clsUtil
    {
        // Constants
        public const int BLK_W = 8;	    // Block Width
        public const int BLK_H = 8;	    // Block Height
        public const int VIW_W = 10;	// View Area Width
        public const int VIW_H = 20;// View Area height
        public const int SCR_W = VIW_W + 2; // Screen Width
        public const int SCR_H = VIW_H + 2;	// Screen Height

        // Keyboard Status
        public const int KEYST_RIGHT = 0x01;    // Cursor Right
        public const int KEYST_LEFT = 0x02;     // Cursor Left
        public const int KEYST_UP = 0x04;       // Cursor Up
        public const int KEYST_DOWN = 0x08;     // Cursor Down
        public const int KEYST_ACT1 = 0x10;     // Button Act1
        public const int KEYST_ACT2 = 0x20;     // Button Act2

		/// <summary>
		/// Checking Keyboard Status Flag
		/// </summary>
		/// <param name="iKeyState">State of inputted keyboard</param>
		/// <param name="iCheckKey">Checking Key</param>
		/// <returns>true : hitted Key / false : except</returns>
		public static bool CheckKey(int iKeyState, int iCheckKey)
		{
			// True only when every bit in iCheckKey is set in iKeyState.
			if ((iKeyState & iCheckKey) == iCheckKey) return true;
			return false;
		}

        
		/// <summary>
		/// Clear All Sprite
		/// </summary>
		/// <param name="spr">Target Sprite Array</param>
		public static void ClearSprite(clsSprite[] spr)
		{
			for (int iC = 0; iC < spr.Length; iC++)
			{
				if (spr[iC] != null)
				{
					spr[iC].bVisible = false;
					spr[iC].iX = 0;
					spr[iC].iY = 0;
				}
			}
		}
		
		/// <summary>
		/// Set a Sprite
		/// </summary>
		/// <param name="spr">Target Sprite Array</param>
		/// <param name="iID">Sprite ID</param>
		/// <param name="iX">Positon X</param>
		/// <param name="iY">Position Y</param>
		/// <param name="strPat">String-Pattern</param>
		public static void SetSprite(clsSprite[] spr , int iID, int iX , int iY , string strPat)
		{
			if (spr[iID] == null) spr[iID] = new clsSprite();
			spr[iID].bVisible = true;
			spr[iID].iX = iX;
			spr[iID].iY = iY;
			spr[iID].strPattern = strPat;
		}

		/// <summary>
		/// Set String-Pattern to Int-Array
		/// </summary>
		/// <param name="iX">Position X</param>
		/// <param name="iY">Position Y</param>
		/// <param name="strPattern">String-Pattern</param>
		/// <param name="iCode">Block ID</param>
		/// <param name="iScrBox">Target ScreenBox</param>
		/// <param name="bTransparent">Transparent Flag</param>
		public static void SetBlocks(int iX, int iY, string strPattern, int iCode, int[] iScrBox, bool bTransparent )
		{
			int iTx = iX;
			int iTy = iY;

			foreach (string strLine in strPattern.Split('\n'))
			{
				// Rows past the screen bottom are dropped; columns past the right edge are cut
				// below, but negative positions are not checked.
				if (iTy >= SCR_H) return;

				// Blank lines and the '\r' left by CRLF text are skipped without advancing the
				// row, so patterns may start with a newline.
				if (strLine.Length > 0 && strLine[0] != '\r')
				{
					iTx = iX;
                    for (int iC = 0; iC < strLine.Length; iC++)
                    {
                        if (iTx >= SCR_W) break;
                        int iInd = iTx + iTy * SCR_W;
                        string strChar = strLine.Substring(iC, 1);
                        // Characters other than digits neither write nor advance the column.
                        if (strChar[0] >= '0' && strChar[0] <= '9')
                        {
                            if (strChar[0] != '0') 
								iScrBox[iInd] = iCode;
                            else if (!bTransparent) 
								iScrBox[iInd] = 0;
                            iTx += 1;
                        }
                    }
					iTy += 1;
				}
			}
		}

		/// <summary>
		/// Check of Clash Blocks
		/// </summary>
		/// <param name="iX">Block Position X</param>
		/// <param name="iY">Block Position Y</param>
		/// <param name="strPattern">String-Pattern</param>
		/// <param name="iScrBox">Target ScreenBox</param>
		/// <returns>Hit Count</returns>
		public static int CheckClashBlocks(int iX, int iY, string strPattern, int[] iScrBox)
		{
			int iTx = iX;
			int iTy = iY;
			int iHitCount = 0;

			foreach (string strLine in strPattern.Split('\n'))
			{
				if (iTy >= SCR_H) break;

				if (strLine.Length > 0 && strLine[0] != '\r')
				{
					iTx = iX;
					for (int iC = 0; iC < strLine.Length; iC++)
					{
						if (iTx >= SCR_W) break;
						int iInd = iTx + iTy * SCR_W;
						string strChar = strLine.Substring(iC, 1);
						if (strChar[0] >= '0' && strChar[0] <= '9')
						{
							// Counts only pattern cells that are nonzero over a nonzero screen
							// cell, so codes 1 and 9 both block.
							if (strChar[0] != '0' && iScrBox[iInd] > 0) iHitCount++;
							iTx += 1;
						}
					}
					iTy += 1;
				}
			}
			return iHitCount;
		}

        /// <summary>
        /// Set Code to ScreenBox
        /// </summary>
        /// <param name="iX">Base Position X</param>
        /// <param name="iY">Base Position Y</param>
        /// <param name="iW">Width</param>
        /// <param name="iH">Height</param>
        /// <param name="iCode">Block ID</param>
        /// <param name="iScrBox">Target ScreenBox</param>
        public static void FillScreen(int iX, int iY, int iW, int iH, int iCode, int[] iScrBox)
        {
            for (int iTy = iY; iTy < iY + iH; iTy++)
            {
                // Rows past the bottom stop the fill; columns past the right are skipped, but
                // negative coordinates are not checked.
                if (iTy >= SCR_H) return;
                for (int iTx = iX; iTx < iX + iW; iTx++)
                {
                    if (iTx < SCR_W)
                    {
                        int iInd = iTx + iTy * SCR_W;
                        iScrBox[iInd] = iCode;
                    }
                }
            }
        }
    }
}
