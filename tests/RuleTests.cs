/*
 * Checks single rules on laid boards, each with its own Game: the path search, lines in every
 * direction, line scores and the mix of preview balls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: paths, lines, score and what the next turn brings.
public class RuleTests {
	[Fact]
	public void PathIsTheShortestWayAroundBalls() {
		using Game game = new Game();
		// Column 1 is blocked down to row 6, so the path runs down column 0, along row 7 and up
		// column 2: 7 + 2 + 7 cells, without the start and ending at the goal.
		game.Lay("01", ".1", ".1", ".1", ".1", ".1", ".1");
		MouseControls.selectedBall = Physics2D.OverlapPoint(Board.abstractToCoord(0, 0)).gameObject;
		List<Vector2> path = Pathfinding.findPath(Board.abstractToCoord(0, 0), Board.abstractToCoord(2, 0));
		Assert.Equal(7 + 2 + 7, path.Count);
		Assert.True(path[0] == Board.abstractToCoord(0, 1));
		Assert.True(path[15] == Board.abstractToCoord(2, 0));
	}

	[Theory]
	[InlineData(1, 4, 0, 4, 50, "0", "0", "0", "0", ".0", "", "", ".......5")]
	[InlineData(4, 5, 4, 4, 50, "0", ".0", "..0", "...0", "", "....0", "", ".......5")]
	[InlineData(4, 2, 4, 3, 50, "", "", "....0", "", "...0", "..0", ".0", "0......5")]
	[InlineData(4, 1, 4, 0, 50, "0M00", "....0", "", "", "", "", "", ".......5")]
	[InlineData(4, 1, 4, 0, 0, "0010", "....0", "", "", "", "", "", ".......5")]
	public void FiveOfAColourMakeALineInEveryDirection(int fromColumn, int fromRow, int toColumn, int toRow, int score, params string[] rows) {
		using Game game = new Game();
		game.Play("tap Play");
		// The cases form a column, a diagonal, an antidiagonal, a row holding the multi ball, and
		// a row broken by colour 1, which scores 0; the ball at (7, 7) keeps the board from
		// emptying.
		game.Lay(rows);
		game.Play("cell " + fromColumn + " " + fromRow, "cell " + toColumn + " " + toRow);
		Assert.Equal(score, Score.score);
		Assert.Equal(score == 0 ? "alba_1" : ".", game.Cell(toColumn, toRow));
	}

	[Fact]
	public void EachColourMoreThanFourAddsFifteen() {
		using Game game = new Game();
		// Medium plays five colours, one more than four, so the line scores 50 + 15.
		game.Play("tap Play", "tap Difficulty", "tap Medium", "tap Camera Shadow");
		game.Lay("0000", "....0", ".......5");
		game.Play("cell 4 1", "cell 4 0");
		Assert.Equal(50 + 15, Score.score);
	}

	[Fact]
	public void NextBallsAreMostlySimpleInTheDifficultysColours() {
		using Game game = new Game();
		List<string> picked = new List<string>();
		// A hundred turns of three previews give 300 names, and the word count of each name tells
		// power, multi and simple balls apart.
		for (int turn = 0; turn < 100; turn++) {
			NextBalls.SpawnBalls();
			Program.Frames(1);
			picked.AddRange(Game.Next());
		}
		string[] powers = picked.Where(name => name.Split(' ').Length == 8).ToArray();
		string[] multi = picked.Where(name => name.Split(' ').Length == 3).ToArray();
		Assert.InRange(powers.Length, 300 * 0.02, 300 * 0.12);
		Assert.InRange(multi.Length, 300 * 0.12, 300 * 0.30);
		Assert.DoesNotContain(multi, name => name.StartsWith("portocalie ablastra"));
		Assert.All(picked.Where(name => name.Split(' ').Length == 2), name => Assert.Contains(name.Split(' ')[0], new[] { "alba", "neagra", "rosie", "portocalie" }));
	}
}
