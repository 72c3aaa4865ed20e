using System;
using System.Drawing;
using System.Windows.Forms;

namespace dotted
{
    public partial class frmMain : Form
    {
		private clsLogic _logic = new clsLogic();	// Game Logic
		private int _iKeyHold;						// Keys held now (clsUtil.KEYST_*)

		/// <summary>
		/// constructor
		/// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Form Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Initialize Window ClientSize
            // Screen box, and the score lines at x = 448
            this.ClientSize = new Size(640, clsUtil.SCR_H * 32);
            
			// Assign random number seed to Create a random
			_logic._iRndSeed = DateTime.Now.Millisecond;

			// Game Initialize
			_logic.Init();
        }

		/// <summary>
		/// Timer event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void tmrSec_Tick(object sender, EventArgs e)
        {
			//Each tick events Through the process
			_logic._iKeyStatus = GetKeyStatus();

			// While a wait is pending, no frame is counted, no scene runs and no repaint is
			// requested.
			if (_logic._iSystemWait > 0)
			{
				_logic._iSystemWait -= 1;
				return;
			}

			_logic._iFrameCounter++;

			// Everytime 16 tick = Is billed as 1Second
			if((_logic._iFrameCounter & 15) == 0)
				_logic._iSecondCounter++;

			_logic.SceneSwitch();
			Refresh();
        }

		/// <summary>
		/// Paint - Called by Each Tick
		/// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
			//dim graphics
			Graphics g = e.Graphics;

			for( int idY = 0 ; idY < clsUtil.SCR_H ; idY ++ )
			{
				for( int idX = 0 ; idX < clsUtil.SCR_W ; idX ++ )
				{
					// Draws the whole screen box, SCR_W x SCR_H cells, in 32-pixel squares.
					if (_logic._iScrBox[idY * clsUtil.SCR_W + idX] > 0)
						g.FillRectangle(Brushes.Black, idX * 32, idY * 32, 32, 32);
					else
						g.FillRectangle(Brushes.White, idX * 32, idY * 32, 32, 32);
				}
			}

			// Sprites: the '1' cells of each visible pattern, cut at the screen box
			foreach (clsSprite sp in _logic._spObj)
			{
				if (sp == null || !sp.bVisible) continue;
				int iTy = sp.iY;
				foreach (string strLine in sp.strPattern.Split('\n'))
				{
					if (strLine.Length == 0 || strLine[0] == '\r') continue;
					int iTx = sp.iX;
					foreach (char c in strLine)
					{
						if (c < '0' || c > '9') continue;
						if (c == '1' && iTx >= 0 && iTx < clsUtil.SCR_W && iTy >= 0 && iTy < clsUtil.SCR_H)
							g.FillRectangle(Brushes.Black, iTx * 32, iTy * 32, 32, 32);
						iTx++;
					}
					iTy++;
				}
			}

		    //Dispaly score, in one bold font freed after the paint
		    using( Font fntScore = new Font( this.Font , FontStyle.Bold ) )
		    {
			    g.DrawString( "Score:" + _logic._iScore , fntScore , Brushes.Black , 32*14 , 32 );
			    g.DrawString( "Hi-Score:" + _logic._iHiScore , fntScore , Brushes.Black , 32*14 , 64 );
			    g.DrawString( "Blocks: " + _logic._iFallBlockNum , fntScore , Brushes.Black , 32*14 , 96 );
			    g.DrawString( "Passed: " + _logic._iGameCounter , fntScore , Brushes.Black , 32*14 , 128 );
		    }
        }

		/// <summary>
		/// Key flag of a key code
		/// </summary>
		private static int KeyFlag(Keys key)
		{
			switch (key)
			{
				case Keys.Right: return clsUtil.KEYST_RIGHT;
				case Keys.Left: return clsUtil.KEYST_LEFT;
				case Keys.Up: return clsUtil.KEYST_UP;
				case Keys.Down: return clsUtil.KEYST_DOWN;
				case Keys.Z: return clsUtil.KEYST_ACT1;
				case Keys.X: return clsUtil.KEYST_ACT2;
			}
			return 0;
		}

		private void frmMain_KeyDown(object sender, KeyEventArgs e)
		{
			_iKeyHold |= KeyFlag(e.KeyCode);
		}

		private void frmMain_KeyUp(object sender, KeyEventArgs e)
		{
			_iKeyHold &= ~KeyFlag(e.KeyCode);
		}

		/// <summary>
		/// Keys held at this tick
		/// </summary>
		private int GetKeyStatus()
		{
			return _iKeyHold;
		}
    }
}
