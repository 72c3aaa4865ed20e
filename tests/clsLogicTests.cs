/*
 * Drives clsLogic headlessly, with no form or timer: each Tick writes the key bitmask, advances
 * the frame counter and calls SceneSwitch once, as one frame. StartGame walks from the title into
 * the play loop, and StartWithPiece then empties the walled field and plants a chosen piece. Each
 * fact sets fields directly, ticks, and reads results from _iScrBox, whose border cells stay 1 as
 * walls and floor, and from the scene, score and sprite fields.
 */
using System.Linq;
using Xunit;

namespace dotted.Tests
{
	/// <summary>
	/// Drives clsLogic as frmMain does: Init once, then the keys and SceneSwitch each tick.
	/// </summary>
	public class clsLogicTests
	{
		/// <summary>
		/// Row stride of _iScrBox: cell (x, y) sits at index y * W + x.
		/// </summary>
		private const int W = clsUtil.SCR_W;

		/// <summary>
		/// iKeys is a bitmask of KEYST_ flags combined with |, so one tick can press several keys;
		/// 0 means no key.
		/// </summary>
		private static void Tick(clsLogic logic, int iKeys = 0)
		{
			logic._iKeyStatus = iKeys;
			logic._iFrameCounter++;
			logic.SceneSwitch();
		}

		// Title, Z, stage setup, first piece: ends in PLAY_LOOP
		private static clsLogic StartGame()
		{
			clsLogic logic = new clsLogic();
			logic.Init();
			// One idle title tick, the ACT1 tick that starts the game, then two ticks of setup
			// before PLAY_LOOP is reached.
			Tick(logic);
			Tick(logic, clsUtil.KEYST_ACT1);
			Tick(logic);
			Tick(logic);
			return logic;
		}

		// Empty field and a chosen piece at (iX, iY) that will not fall by itself
		private static clsLogic StartWithPiece(int iBlockID, int iRotate, int iX, int iY)
		{
			clsLogic logic = StartGame();
			// Clears only the interior from (1, 1), so the border of 1s stays as walls and floor.
			clsUtil.FillScreen(1, 1, clsUtil.VIW_W, clsUtil.VIW_H, 0, logic._iScrBox);
			logic._iFallBlockID = iBlockID;
			logic._iFallBlockRotate = iRotate;
			logic._iX = iX;
			logic._iY = iY;
			// The sprite pattern is set together with id and rotation, because tests compare it
			// with BLKS[id][rotate].
			logic._spObj[0].strPattern = logic.BLKS[iBlockID][iRotate];
			// Tests that need the piece to land reset this to 0 before ticking.
			logic._iFallCounter = 1000;
			return logic;
		}

		private static int[] Row(clsLogic logic, int iY)
		{
			// Skips the left wall at x 0 and returns the VIW_W interior cells; for iY 2 it starts
			// at index 2 * W + 1.
			return logic._iScrBox.Skip(iY * W + 1).Take(clsUtil.VIW_W).ToArray();
		}

		[Fact]
		public void Act1OnTitleStartsGameWithStageAndPiece()
		{
			clsLogic logic = StartGame();

			Assert.Equal(clsLogic.Scene.PLAY_LOOP, logic._eSceneNo);
			int[] iStage = new int[clsUtil.SCR_W * clsUtil.SCR_H];
			clsUtil.FillScreen(0, 0, clsUtil.SCR_W, clsUtil.SCR_H, 1, iStage);
			clsUtil.FillScreen(1, 1, clsUtil.VIW_W, clsUtil.VIW_H, 0, iStage);
			// Passes if any entry of STAGES, drawn from row 11 onto a walled empty field, matches
			// the field exactly.
			Assert.Contains(logic.STAGES, stg =>
			{
				clsUtil.SetBlocks(1, 11, stg, 1, iStage, false);
				return iStage.SequenceEqual(logic._iScrBox);
			});
			Assert.True(logic._spObj[0].bVisible);
			Assert.Equal(logic.BLKS[logic._iFallBlockID][logic._iFallBlockRotate], logic._spObj[0].strPattern);
			Assert.Equal(new[] { clsUtil.VIW_W / 2, 1 }, new[] { logic._spObj[0].iX, logic._spObj[0].iY });
		}

		[Fact]
		public void PieceMovesRotatesAndStopsAtWall()
		{
			// BLK_5 upright: its cells stand in the pattern's column 1
			clsLogic logic = StartWithPiece(4, 0, 4, 5);

			Tick(logic, clsUtil.KEYST_RIGHT);
			Assert.Equal(5, logic._spObj[0].iX);
			Tick(logic, clsUtil.KEYST_UP);
			Assert.Equal(1, logic._iFallBlockRotate);
			Tick(logic, clsUtil.KEYST_ACT1);
			Assert.Equal(0, logic._iFallBlockRotate);
			Assert.Equal(logic.BLK_5[0], logic._spObj[0].strPattern);

			// Ten presses from x 5 exceed the room; the wall stops the piece at x 0.
			for (int i = 0; i < 10; i++) Tick(logic, clsUtil.KEYST_LEFT);
			Assert.Equal(0, logic._iX);

			// Rotating to the flat form here would overlap the wall: move and turn are refused
			Tick(logic, clsUtil.KEYST_LEFT | clsUtil.KEYST_UP);
			Assert.Equal(new[] { 0, 0 }, new[] { logic._iX, logic._iFallBlockRotate });
			// The refused move leaves the row at 5, so the piece has not fallen either.
			Assert.Equal(5, logic._spObj[0].iY);
		}

		[Fact]
		public void DownFallsAtOnceAndScoresOne()
		{
			clsLogic logic = StartWithPiece(4, 0, 4, 5);

			Tick(logic, clsUtil.KEYST_DOWN);

			Assert.Equal(6, logic._spObj[0].iY);
			Assert.Equal(1, logic._iScore);
		}

		[Theory]
		[InlineData(1, 100)]
		[InlineData(2, 500)]
		public void CompletedRowsAreMarkedScoredAndRemoved(int iRows, int iScore)
		{
			// Upright BLK_5 resting on the floor in column 1; rows below are full but for that column
			clsLogic logic = StartWithPiece(4, 0, 0, 17);
			// Fills the bottom iRows rows from column 2 across VIW_W - 1 cells, leaving column 1
			// for the piece.
			for (int iY = clsUtil.VIW_H - iRows + 1; iY <= clsUtil.VIW_H; iY++)
				clsUtil.FillScreen(2, iY, clsUtil.VIW_W - 1, 1, 1, logic._iScrBox);
			// A marker block at (5, 16) above the full rows, used to check that it drops by
			// exactly iRows.
			logic._iScrBox[16 * W + 5] = 1;
			logic._iFallCounter = 0;

			Tick(logic);
			Assert.Equal(clsLogic.Scene.PLAY_FLUSH, logic._eSceneNo);
			Tick(logic);
			Assert.Equal(iScore, logic._iScore);
			for (int iY = 1; iY <= clsUtil.VIW_H; iY++)
				Assert.Equal(iY > clsUtil.VIW_H - iRows, Row(logic, iY).All(c => c == 9));

			// Bounded to five ticks so a stuck scene fails the assert instead of looping forever.
			for (int i = 0; i < 5 && logic._eSceneNo == clsLogic.Scene.PLAY_BLOCKFALL; i++) Tick(logic);
			Assert.Equal(clsLogic.Scene.PLAY_FALL, logic._eSceneNo);
			Assert.DoesNotContain(9, logic._iScrBox);
			Assert.Equal(1, logic._iScrBox[(16 + iRows) * W + 5]);
			Assert.Equal(0, logic._iScrBox[16 * W + 5]);
			for (int iY = 1; iY <= clsUtil.VIW_H; iY++)
				Assert.Equal(iY > 16 + iRows ? 1 : 0, logic._iScrBox[iY * W + 1]);
			// Subtracting the two wall cells per row leaves the interior blocks: 5 - iRows remain.
			Assert.Equal(5 - iRows, logic._iScrBox.Skip(W).Take(clsUtil.VIW_H * W).Count(c => c == 1) - 2 * clsUtil.VIW_H);
		}

		[Fact]
		public void LandingAtSpawnRowEndsGameAndAct1ReturnsToTitle()
		{
			clsLogic logic = StartWithPiece(3, 0, 4, 1);
			// Rows 3 to VIW_H become solid, so the piece can only land at its spawn row.
			clsUtil.FillScreen(1, 3, clsUtil.VIW_W, clsUtil.VIW_H - 2, 1, logic._iScrBox);
			logic._iFallCounter = 0;

			Tick(logic);
			Assert.Equal(clsLogic.Scene.GAMEOVER, logic._eSceneNo);
			Tick(logic);
			Assert.Equal(clsLogic.Scene.GAMEOVER_LOOP, logic._eSceneNo);
			Tick(logic);
			Assert.Equal(clsLogic.Scene.GAMEOVER_LOOP, logic._eSceneNo);
			Tick(logic, clsUtil.KEYST_ACT1);
			Assert.Equal(clsLogic.Scene.TITLE, logic._eSceneNo);
		}

		[Fact]
		public void HigherScoreAtGameOverBecomesHiScore()
		{
			clsLogic logic = StartGame();
			logic._iScore = 12345;
			// Jumping straight to GAMEOVER makes one tick do only the score comparison.
			logic._eSceneNo = clsLogic.Scene.GAMEOVER;
			Tick(logic);
			Assert.Equal(12345, logic._iHiScore);

			logic._iScore = 500;
			logic._eSceneNo = clsLogic.Scene.GAMEOVER;
			Tick(logic);
			Assert.Equal(12345, logic._iHiScore);
		}

		[Fact]
		public void Act1Act2RaisesEveryFieldRowAndAddsRubbleRow()
		{
			clsLogic logic = StartWithPiece(4, 0, 4, 5);
			for (int iY = 1; iY <= clsUtil.VIW_H; iY++)
				for (int iX = 1; iX <= clsUtil.VIW_W; iX++)
					logic._iScrBox[iY * W + iX] = (iX + iY) % 3 == 0 ? 1 : 0;
			// Snapshot of rows 0 to SCR_H - 1, so iOld[iY + 1] is the old row below iY.
			int[][] iOld = Enumerable.Range(0, clsUtil.SCR_H).Select(iY => Row(logic, iY)).ToArray();

			Tick(logic, clsUtil.KEYST_ACT1 | clsUtil.KEYST_ACT2);
			Assert.Equal(clsLogic.Scene.PLAY_FALL, logic._eSceneNo);
			Tick(logic);

			for (int iY = 1; iY < clsUtil.VIW_H; iY++)
				Assert.Equal(iOld[iY + 1], Row(logic, iY));
			// The new bottom row has at least one gap.
			Assert.Contains(0, Row(logic, clsUtil.VIW_H));
			Assert.Equal(2, logic._iBottomUpCount);
		}

		[Fact]
		public void Act1Act2RaisesNoRowOnceRisesAreSpent()
		{
			clsLogic logic = StartWithPiece(4, 0, 4, 5);
			// With no rises left the keys change nothing and the scene stays in PLAY_LOOP.
			logic._iBottomUpCount = 0;
			int[] iOld = (int[])logic._iScrBox.Clone();

			Tick(logic, clsUtil.KEYST_ACT1 | clsUtil.KEYST_ACT2);

			Assert.Equal(clsLogic.Scene.PLAY_LOOP, logic._eSceneNo);
			Assert.Equal(iOld, logic._iScrBox);
		}
	}
}
