using System;
using System.Drawing;
using System.Windows.Forms;

namespace dotted
{
    public partial class frmMain : Form
    {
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
            this.ClientSize = new Size(320, 320);
            
			// Game Initialize
			_logic.Init();

			// Assign random number seed to Create a random
			_iRndSeed = DateTime.Now.Millisecond;
        }

		/// <summary>
		/// Timer event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void tmrSec_Tick(object sender, EventArgs e)
        {
			//Each tick events Through the process
			_logic._iKeyStatus = ClsInKey();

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
				_logic._iScondCounter++;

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

			for( int idY = 0 ; idY < 12 ; idY ++ )
			{
				for( int idX = 0 ; idX < 10 ; idX ++ )
				{
					// The grid is read with a row stride of 12 to match SCR_W, drawing the
					// leftmost 10 columns of the top 12 rows in 32-pixel squares.
					if (_logic._iScrBox[idY * 12 + idX] > 0)
						g.FillRectangle(Brushes.Black, idX * 32, idY * 32, 32, 32);
					else
						g.FillRectangle(Brushes.White, idX * 32, idY * 32, 32, 32);
				}
			}

		    //Dispaly score
		    g.DrawString( "Score:" + _logic._iScore , new Font( this.Font , FontStyle.Bold ) , Brushes.Black , 32*14 , 32 );
		    g.DrawString( "Hi-Score:" + _logic._iHiScore , new Font( this.Font , FontStyle.Bold ) , Brushes.Black , 32*14 , 64 );
		    g.DrawString( "Blocks: " + _logic._iFallBlockNum , new Font( this.Font , FontStyle.Bold ) , Brushes.Black , 32*14 , 96 );
		    g.DrawString( "Passed: " + _logic._iGameCounter , new Font( this.Font , FontStyle.Bold ) , Brushes.Black , 32*14 , 128 );
        }
    }
}
