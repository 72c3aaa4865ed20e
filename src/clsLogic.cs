/*
 * Runs the game as a state machine of scenes: each call to SceneSwitch runs the method for
 * _eSceneNo once, and that method does one frame of work and stores the next scene. Init must run
 * first, because it allocates the screen box, the sprite slots and the block and stage tables that
 * every scene reads. The play area lives in _iScrBox with a one-cell wall of filled cells around
 * the view, so clash checks stop a block at the sides and the floor. Sprite slot 0 carries the
 * falling block during play. A block that cannot drop further is copied into the screen box, full
 * rows are marked and collapsed, and a new block is spawned. The form sets _iKeyStatus before each
 * SceneSwitch and skips calls while _iSystemWait counts down; scenes set that counter to pause the
 * screen.
 */
using System;
using System.Windows.Forms;

namespace dotted
{
	public class clsLogic
	{
		//Title Message
		private const string TM_TITLE = 
@"
11111111
11111111
10011001
00011000
00011000
00111100
00000000
01111110
11000000
01110000
00001110
11111111
11111100
";
		//Gameover Message
		private const string TM_GAMEOVER =
@"
01111100
11010110
10010010
11111110
01111100
01010100
";

		//Stage Blocks
		private const string STG_1 =
@"
0001111000
0011111100
0011111100
0011111100
0011111100
0011111100
0001111000
0000000000
0000000000
0000000000
";

		/// <summary>
		/// Every stage is ten rows of ten digits, the width of the view, so that Play can lay it
		/// across the whole field width.
		/// </summary>
		private const string STG_2 =
@"
1111100000
1111000001
1110000011
1100000111
1000001111
0000011111
0000111111
0001111111
0011111111
0111111111
";

		private const string STG_3 =
@"
0000011111
1000001111
1100000111
1110000011
1111000001
1111100000
1111110000
1111111000
1111111100
1111111110
";

		private const string STG_4 =
@"
0111111110
0000000011
0000000011
0111111110
1100000000
1100000000
0111111110
0000000011
0000000011
0111111110
";

		private const string STG_5 =
@"
1100110011
1100110011
0000000000
0000000000
1100110011
1100110011
0000000000
0000000000
1100110011
1100110011
";

		private const string STG_6 =
@"
0000001111
0000001111
0000001111
0000001111
0000001111
0000001111
1010101111
0101011111
1010101111
0101011111
";

		private const string STG_7 =
@"
1111000000
1111000000
1111000000
1111000000
1111000000
1111000000
1111101010
1111010101
1111101010
1111010101
";

		private const string STG_8 =
@"
0000000000
1111111100
1111110011
1111001111
1100111111
0011111111
1100111111
1111001111
1111110011
1111111100
";

		private const string STG_9 =
@"
0100000010
0100000010
0100000010
0100000010
0111111110
0111111110
0111111110
0111111110
0111111110
0111111110
";

		private const string STG_10 =
@"
0000110000
0000110000
0001001000
0001001000
0010000100
0010000100
0100000010
0100000010
1000000001
1000000001
";

		//Blocks
		public string[][] BLKS;
		
		/// <summary>
		/// Filled by Init, and Play picks one entry at random for each game.
		/// </summary>
		public string[] STAGES;

		/// <summary>
		/// Each block array holds four rotation frames with indexes 0 to 3, and rotation steps wrap
		/// with &amp; 3. The leading newline gives an empty first line, and SetBlocks and
		/// CheckClashBlocks skip that line.
		/// </summary>
		public readonly string[] BLK_1 = { 
@"
0100
1110
0000
",
@"
0100
0110
0100
",
@"
0000
1110
0100
",
@"
0100
1100
0100
"};

		public readonly string[] BLK_2 = { 
@"
0100
0100
0110
",
@"
0000
1110
1000
",
@"
1100
0100
0100
",
@"
0010
1110
0000
"};

		public readonly string[] BLK_3 = { 
@"
0100
0100
1100
",
@"
1000
1110
0000
",
@"
0110
0100
0100
",
@"
0000
1110
0010
"};

		/// <summary>
		/// All four frames are the same, so rotating this block never changes its shape.
		/// </summary>
		public readonly string[] BLK_4 = { 
@"
0110
0110
0000
",
@"
0110
0110
0000
",
@"
0110
0110
0000
",
@"
0110
0110
0000
"};

		/// <summary>
		/// The only block whose frames are four rows tall.
		/// </summary>
		public readonly string[] BLK_5 = { 
@"
0100
0100
0100
0100
",
@"
0000
1111
0000
0000
",
@"
0100
0100
0100
0100
",
@"
0000
1111
0000
0000
"};

		public readonly string[] BLK_6 = { 
@"
1100
0110
0000
",
@"
0010
0110
0100
",
@"
1100
0110
0000
",
@"
0010
0110
0100
"};

		public readonly string[] BLK_7 = { 
@"
0110
1100
0000
",
@"
1000
1100
0100
",
@"
0110
1100
0000
",
@"
1000
1100
0100
"};

		public readonly string[] BLK_8 = { 
@"
0100
0100
0100
",
@"
0000
1110
0000
",
@"
0100
0100
0100
",
@"
0000
1110
0000
"};

		public readonly string[] BLK_9 = { 
@"
1100
0000
0000
",
@"
1000
1000
0000
",
@"
1100
0000
0000
",
@"
1000
1000
0000
"};

		public readonly string[] BLK_10 = { 
@"
1100
1000
0000
",
@"
1100
0100
0000
",
@"
0100
1100
0000
",
@"
1000
1100
0000
"};

		/// <summary>
		/// Scene ID
		/// </summary>
		public enum Scene
		{
			/// <summary>
			/// The states run in a cycle: TITLE to TITLE_LOOP, then PLAY to PLAY_FALL to PLAY_LOOP
			/// to PLAY_FLUSH. From there play goes through PLAY_BLOCKFALL and back to PLAY_FALL, or
			/// on to GAMEOVER, GAMEOVER_LOOP and back to TITLE.
			/// </summary>
			TITLE , 
			TITLE_LOOP , 
			PLAY , 
			PLAY_FALL , 
			PLAY_LOOP , 
			PLAY_FLUSH , 
			PLAY_BLOCKFALL , 
			GAMEOVER , 
			GAMEOVER_LOOP , 
		};

		public Scene _eSceneNo;				// Present Position SceneID

		/// <summary>
		/// A bitmask of clsUtil.KEYST_* flags for the keys held at this tick.
		/// </summary>
		public int _iKeyStatus;
		public clsSprite[] _spObj;			// Sprite Array
		public int _iX;						// Block Position X
		public int _iY;						// Block Position Y

		public int _iViewX = 1;				// View Box X Position
		public int _iViewY = 1;				// View Box Y Position

 		public int _iSystemWait;			// System Wait Counter(Screen Update Pause)
		public int _iFrameCounter;			// Frame Counter
		public int _iSecondCounter;			// Second Counter

		/// <summary>
		/// The cell at screen column x and row y is at y * SCR_W + x; the view cell (x, y) counted
		/// from 0 is at (y + 1) * SCR_W + (x + 1).
		/// </summary>
		public int[] _iScrBox;				// ScreenBox
											// 0 : no block
											// 1 : block
											// 9 : flush anime
		
		public int _iScore;					// Play Scene Score
		public int _iHiScore;				// HiScore
		public int _iGameCounter;			// Play Scene Game Passed Counter
		public int _iFallBlockNum;			// Play Scene Fallen Block Num
		public int _iFallCounter;			// Play Scene Fall Counter
		/// <summary>
		/// Starts at 100, drops by one for each locked block and stops at 40. One step down takes
		/// _iFallCounterBase / 10 ticks.
		/// </summary>
		public int _iFallCounterBase;		// Play Scene Fall Counter Base

		public bool _bBottomUp;				// Play Scene Boittom Up Flag
		/// <summary>
		/// Starts at 3. Play_loop allows a raise on demand only while this is above zero.
		/// </summary>
		public int _iBottomUpCount;			// Play Scene Boittom Up Counter
		public int _iFallBlockID;			// Play Scene Y Block ID
		public int _iFallBlockRotate;		// Play Scene Y Block Rotation ID
		public Random rnRnd;

		public int _iRndSeed = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public clsLogic()
		{

		}

		/// <summary>
		/// Destructor
		/// </summary>
		~clsLogic()
		{

		}

		/// <summary>
		/// Inoitialize
		/// </summary>
		public void Init()
		{
			// 12 x 22 = 264 cells.
			_iScrBox = new int[clsUtil.SCR_W * clsUtil.SCR_H];
			_iSystemWait = 0;
			_iFrameCounter = 0;
			_iSecondCounter = 0;

			_iScore = 0;
			// Only Init resets the hi-score, so it lasts for the whole run.
			_iHiScore = 10000;

			_eSceneNo = Scene.TITLE;

			// The 20 slots stay null until SetSprite fills them, and ClearSprite passes over null
			// slots.
			_spObj = new clsSprite[20];
			BLKS = new string[][] { 
				BLK_1,
				BLK_2,
				BLK_3,
				BLK_4,
				BLK_5,
				BLK_6,
				BLK_7,
				BLK_8,
				BLK_9,
				BLK_10 };

			STAGES = new string[] { 
				STG_1,
				STG_2,
				STG_3,
				STG_4,
				STG_5,
				STG_6,
				STG_7,
				STG_8,
				STG_9,
				STG_10 };
	
			// Seeded from the load time by frmMain, so the title animation differs from run to run
			// until Play reseeds.
			rnRnd = new Random(_iRndSeed);
		}

		/// <summary>
		/// Scene Switching
		/// </summary>
		public void SceneSwitch()
		{
			// A value outside the listed cases does nothing.
			switch (_eSceneNo)
			{
				case Scene.TITLE:
					Title();
					break;

				case Scene.TITLE_LOOP:
					Title_loop();
					break;

				case Scene.PLAY:
					Play();
					break;

				case Scene.PLAY_FALL:
					Play_fall();
					break;

				case Scene.PLAY_LOOP:
					Play_loop();
					break;

				case Scene.PLAY_FLUSH:
					Play_flush();
					break;

				case Scene.PLAY_BLOCKFALL:
					Play_blockfall();
					break;

				case Scene.GAMEOVER:
					GameOver();
					break;

				case Scene.GAMEOVER_LOOP:
					GameOver_loop();
					break;
			}
		}


		/// <summary>
		/// Scene Switching Sub - Title Screen
		/// </summary>
		private void Title()
		{
			_iViewX = 1;
			_iViewY = 1;
            clsUtil.FillScreen(0, 0, clsUtil.SCR_W, clsUtil.SCR_H, 0, _iScrBox);
			// Drawn as transparent, so the '0' digits leave the cleared screen as it is.
			clsUtil.SetBlocks(2, 5, TM_TITLE, 1, _iScrBox, true);
			clsUtil.ClearSprite(_spObj);
			for (int iC = 0; iC < 5; iC++)
			{
				// Five falling blocks at columns 0, 2, 4, 6 and 8, each starting at a random row
				// with a random block and frame.
				clsUtil.SetSprite(_spObj, iC, iC * 2, rnRnd.Next(clsUtil.VIW_H), BLKS[rnRnd.Next(BLKS.Length)][rnRnd.Next(4)]);
			}
			_eSceneNo = Scene.TITLE_LOOP;
		}

		/// <summary>
		/// Scene Switching Sub - Title Screen Loop
		/// </summary>
		private void Title_loop()
		{
			// The sprites below still move in this tick; the switch to PLAY takes effect on the
			// next call.
			if (clsUtil.CheckKey(_iKeyStatus, clsUtil.KEYST_ACT1))
			{
				_eSceneNo = Scene.PLAY;
			}

			for (int iC = 0; iC < 5; iC++)
			{
				if (_spObj[iC].bVisible)
				{
					_spObj[iC].iY += 1;
					// A sprite that passes below the screen goes back to the top with a new random
					// shape.
					if (_spObj[iC].iY > clsUtil.SCR_H)
					{
						_spObj[iC].iY = 0;
						_spObj[iC].strPattern = BLKS[rnRnd.Next(BLKS.Length)][rnRnd.Next(4)];
					}
				}
			}
		}

		/// <summary>
		/// Scene Switching Sub - Play Stage Setup 
		/// </summary>
		private void Play()
		{
			// Filling everything with 1 and then clearing the view leaves the wall of filled cells
			// around the field.
			clsUtil.FillScreen(0, 0, clsUtil.SCR_W, clsUtil.SCR_H, 1, _iScrBox);
			clsUtil.FillScreen(1, 1, clsUtil.VIW_W, clsUtil.VIW_H, 0, _iScrBox);
			// Reseeding from the frame counter makes the stage and the block sequence depend on
			// the tick at which play began.
			rnRnd = new Random(_iFrameCounter);
			// Placed at row 11, the ten stage rows cover view rows 11 to 20, the bottom half. It
			// is not transparent, so '0' digits clear their cells.
			clsUtil.SetBlocks(1, 11, STAGES[rnRnd.Next(STAGES.Length)], 1, _iScrBox, false);
			clsUtil.ClearSprite(_spObj);
			_iFallCounterBase = 100;
			_iScore = 0;
			_iFallBlockNum = 0;
			_iGameCounter = 0;
			_bBottomUp = false;
			_iBottomUpCount = 3;
			_iViewX = 1;
			_iViewY = 1;

			_eSceneNo = Scene.PLAY_FALL;
		}

		/// <summary>
		/// Scene Switching Sub - PLAY NEW BLOCK :FALL
		/// </summary>
		private void Play_fall()
		{
			// The block appears at column VIW_W / 2 = 5, on the top view row.
			_iX = clsUtil.VIW_W / 2;
            _iY = 1;
			_iFallBlockID = rnRnd.Next(BLKS.Length);
			_iFallBlockRotate = rnRnd.Next(4);
			// The first drop waits five times the normal step: a base of 100 gives 50 ticks, and
			// the floor of 40 gives 20.
			_iFallCounter = _iFallCounterBase / 10 * 5;
			clsUtil.SetSprite(_spObj, 0, _iX, _iY, BLKS[_iFallBlockID][_iFallBlockRotate]);

			_iFallBlockNum++;
			// Every eighth block (8, 16, ...) forces the field to rise.
			if ((_iFallBlockNum & 7) == 0) _bBottomUp = true;
			if (_bBottomUp)
			{ 
                // Scroll the screen upwards containing stacked blocks
				int iBx, iDx;
                for (int iX = 0; iX < clsUtil.VIW_W; iX++)
                {
                    // Copies each field row from the one below, leaving the bottom field row
                    // (screen row VIW_H) to be refilled; the top field row (screen row 1) is
                    // overwritten first and lost.
                    for (int iY = 0; iY < clsUtil.VIW_H - 1; iY++)
                    {
                        // Copies the row below into this one, from view row iY + 1 into view row
                        // iY.
                        iDx = (iY + 1) * clsUtil.SCR_W + (iX + 1);
                        iBx = (iY + 1 + 1) * clsUtil.SCR_W + (iX + 1);
                        _iScrBox[iDx] = _iScrBox[iBx];
                    }
                }
				int iCx;
				for (int iX = 0; iX < clsUtil.VIW_W; iX++)
				{
                    // The new bottom row gets random cells, and then one random column is cleared
                    // so that the row is never full.
                    iCx = clsUtil.VIW_H * clsUtil.SCR_W + (iX + 1);
					_iScrBox[iCx] = rnRnd.Next(2);
				}
				iCx = clsUtil.VIW_H * clsUtil.SCR_W + (rnRnd.Next(clsUtil.VIW_W) + 1);
				_iScrBox[iCx] = 0;
				_bBottomUp = false;
				// Counts both forced raises and raises on demand.
				_iBottomUpCount--;
			}

			_eSceneNo = Scene.PLAY_LOOP;
		}

		/// <summary>
		/// Scene Switching Sub - PLAY MAIN LOOP
		/// </summary>
		private void Play_loop()
		{
			// Holding both ACT1 and ACT2 raises the field. It goes straight to PLAY_FALL, which
			// replaces the current block with a new one and does the raise, and it pauses for 10
			// ticks.
			if (((_iKeyStatus & clsUtil.KEYST_ACT1) == clsUtil.KEYST_ACT1) && (_iKeyStatus & clsUtil.KEYST_ACT2) == clsUtil.KEYST_ACT2)
			{
				if (_iBottomUpCount > 0)
				{
					_iFallCounter = 0; 
					_bBottomUp = true;
					_iSystemWait = 10;
					_eSceneNo = Scene.PLAY_FALL;
					return;
				}
			}
			
			// UP or ACT2 turns forward and ACT1 turns back, so from frame 0, ACT2 gives 1 and ACT1
			// gives (0 - 1) & 3 = 3. Holding both cancels out.
			int iRotate = _iFallBlockRotate;
			if (((_iKeyStatus & clsUtil.KEYST_UP) == clsUtil.KEYST_UP) || ((_iKeyStatus & clsUtil.KEYST_ACT2) == clsUtil.KEYST_ACT2))
				iRotate = (iRotate + 1) & 3;
			if ((_iKeyStatus & clsUtil.KEYST_ACT1) == clsUtil.KEYST_ACT1)
				iRotate = (iRotate - 1) & 3;
			int iX = _iX;
			int iY = _iY;
			if ((_iKeyStatus & clsUtil.KEYST_RIGHT) == clsUtil.KEYST_RIGHT)
				iX++;
			if ((_iKeyStatus & clsUtil.KEYST_LEFT) == clsUtil.KEYST_LEFT)
				iX--;
			// Down makes the block drop on this tick and adds one point for each tick the key is
			// held.
			if ((_iKeyStatus & clsUtil.KEYST_DOWN) == clsUtil.KEYST_DOWN)
			{
				_iFallCounter = 0; 
				_iScore++;
			}

			// The shift and the turn are accepted or refused together. Wall cells count as hits,
			// so a move into a wall leaves the block as it was.
			if (clsUtil.CheckClashBlocks(iX, iY, BLKS[_iFallBlockID][iRotate], _iScrBox) == 0)
			{
				_iX = iX;
				_iY = iY;
				_iFallBlockRotate = iRotate;
				_spObj[0].strPattern = BLKS[_iFallBlockID][iRotate];
			}

			if (_iFallCounter <= 0)
			{
				// A base of 100 drops one row every 10 ticks, and the floor of 40 drops one every
				// 4.
				_iFallCounter = _iFallCounterBase / 10;
				if (clsUtil.CheckClashBlocks(_iX, _iY + 1, _spObj[0].strPattern, _iScrBox) > 0)
				{
                    // A block that cannot drop while still on the top row ends the game, with a
                    // 50-tick pause.
                    if (_iY <= 1)
                    {
                        _eSceneNo = Scene.GAMEOVER;
                        _iSystemWait = 50;
                    }
                    else
                    {
                        _iFallCounterBase--;
                        if (_iFallCounterBase < 40) _iFallCounterBase = 40;
                        // Written as transparent, so the empty cells of the pattern do not erase
                        // cells already stacked.
                        clsUtil.SetBlocks(_iX, _iY, _spObj[0].strPattern, 1, _iScrBox, true);
                        _spObj[0].bVisible = false;
                        _eSceneNo = Scene.PLAY_FLUSH;
                    }
				}
				else
				{
					_iY++;
				}
			}
	
			_spObj[0].iX = _iX;
			_spObj[0].iY = _iY;

			_iFallCounter -= 1;
			_iGameCounter++;
		}

		/// <summary>
		/// Scene Switching Sub - PLAY FLUSH LINES
		/// </summary>
		private void Play_flush()
		{
			int iInd;
			int iFlushSum = 0;
            // Counts the filled cells of each view row. A row in which all VIW_W cells are filled
            // is marked with 9 for the collapse animation.
            for (int iY = 0; iY < clsUtil.VIW_H; iY++)
            {
                int iSum = 0;
                for (int iX = 0; iX < clsUtil.VIW_W; iX++)
                {
                    iInd = (iY + 1) * clsUtil.SCR_W + (iX + 1);
                    if (_iScrBox[iInd] >= 1) iSum += 1;
                }
                if (iSum >= clsUtil.VIW_W)
                {
                    iFlushSum++;
                    for (int iX = 0; iX < clsUtil.VIW_W; iX++)
                    {
                        iInd = (iY + 1) * clsUtil.SCR_W + (iX + 1);
                        _iScrBox[iInd] = 9;
                    }
                }
            }
			if (iFlushSum > 0)
			{
				// More rows pay more per row: 1 row gives 100, 2 give 500, 3 give 2000, 4 give
				// 10000. Any other count gives 100 per row.
				switch (iFlushSum)
				{
					case 1:
						_iScore += 100;
						break;

					case 2:
						_iScore += 500;
						break;

					case 3:
						_iScore += 2000;
						break;

					case 4:
						_iScore += 10000;
						break;

					default:
						_iScore += iFlushSum * 100;
						break;
				}

				_iSystemWait = 10;
				_eSceneNo = Scene.PLAY_BLOCKFALL;
				return;
			}

			// A block that clears no row still gives 5 points.
			_iScore += 5;
			_eSceneNo = Scene.PLAY_FALL;
		}

		/// <summary>
		/// Scene Switching Sub - PLAY Block Fall Animation 
		/// </summary>
		private void Play_blockfall()
		{
			bool bFini = true;
			int iInd;
            for (int iX = 0; iX < clsUtil.VIW_W; iX++)
            {
                // Holds the cells of the column shifted one row down, and index 0 stays 0.
                int[] iTempBlock = new int[clsUtil.VIW_H + 1];
                for (int iY = 0; iY < clsUtil.VIW_H; iY++)
                {
                    iInd = (iY + 1) * clsUtil.SCR_W + (iX + 1);
                    int iBlockID = _iScrBox[iInd];
                    // For a column with rows 0 to 2 as 1, 0, 9: reaching the 9 writes 0, 1, 0
                    // back. Everything above the 9 moves down one row, and the top row becomes
                    // empty.
                    if (iBlockID != 9)
                    {
                        iTempBlock[0] = 0;
                        iTempBlock[iY + 1] = iBlockID;
                    }
                    else
                    {
                        bFini = false;
                        for (int i = 0; i < iY + 1; i++)
                        {
                            iInd = (i + 1) * clsUtil.SCR_W + (iX + 1);
                            _iScrBox[iInd] = iTempBlock[i];
                        }
                        // Only the first marked cell in each column is removed per call, so
                        // several cleared rows take several passes.
                        break;
                    }
                }
            }
			if (bFini)
			{
				_eSceneNo = Scene.PLAY_FALL;
			}
			else
			{
                // Another pass runs after a 5-tick pause, until no cell marked 9 is left.
                _iSystemWait = 5;
			}
		}

		/// <summary>
		/// Scene Switching Sub - Game Over
		/// </summary>
		private void GameOver()
		{
			// A higher score becomes the hi-score for the rest of the run
			if (_iScore > _iHiScore) _iHiScore = _iScore;
			clsUtil.FillScreen(0, 0, clsUtil.SCR_W, clsUtil.SCR_H, 0, _iScrBox);
			clsUtil.ClearSprite(_spObj);
			// Sprite 0 shows the game-over pattern. Sprites 1 to 5 get random blocks at columns 2,
			// 4, 6, 8 and 10.
			clsUtil.SetSprite(_spObj, 0, 0, 0, TM_GAMEOVER);
			for (int iC = 1; iC < 6; iC++)
			{
				clsUtil.SetSprite(_spObj, iC, iC * 2, rnRnd.Next(clsUtil.VIW_H), BLKS[rnRnd.Next(BLKS.Length)][rnRnd.Next(4)]);
			}
			_eSceneNo = Scene.GAMEOVER_LOOP;
		}

		/// <summary>
		/// Scene Switching Sub - Game Over Loop
		/// </summary>
		private void GameOver_loop()
		{
			// The low 7 bits of the frame counter make one lap of just under 2 pi every 128
			// frames. At frame 0 the angle is 0, which puts sprite 0 at x = 8, y = 7, on a circle
			// of radius 5 around (3, 7).
			double radian = (3.141 / 64) * (_iFrameCounter & 127);
			_spObj[0].iX = (int)(Math.Cos(radian) * 5) + 3;
			_spObj[0].iY = (int)(Math.Sin(radian) * 5) + 7;

			for (int iC = 1; iC < 6; iC++)
			{
				if (_spObj[iC].bVisible)
				{
					// These sprites rise, and one that goes above row 1 returns to the bottom with
					// a new shape.
					_spObj[iC].iY -= 1;
					if (_spObj[iC].iY < 1)
					{
						_spObj[iC].iY = clsUtil.SCR_H;
						_spObj[iC].strPattern = BLKS[rnRnd.Next(BLKS.Length)][rnRnd.Next(4)];
					}
				}
			}

			if (clsUtil.CheckKey(_iKeyStatus, clsUtil.KEYST_ACT1))
			{
				_eSceneNo = Scene.TITLE;
			}
		}
	}
}
