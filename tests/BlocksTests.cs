/*
 * Tests a chamber's block cells: filling and clearing rectangles, checking arguments, and round
 * trips through bit maps where a cell's index is its y times CellsX plus its x.
 */
using System;
using System.Collections;
using GameEd;
using Xunit;

public class BlocksTests : HostedControl
{
	static BitArray Map(Chamber chamber)
	{
		BitArray map = new BitArray(Chamber.CellsCount);
		chamber.GetBlocksMap(map);
		return map;
	}

	[Fact]
	public void SetBlocksFillsThenClearsARectangle()
	{
		Chamber chamber = m_Control.Chambers[1];

		// The arguments read as top 4, left 3, bottom 2 and right 6, so rows 2 to 4 and columns 3
		// to 6 fill; the cells expected to be false lie just left of, above and below that
		// rectangle.
		chamber.SetBlocks(4, 3, 2, 6, true);
		BitArray map = Map(chamber);
		Assert.True(map[2 * Chamber.CellsX + 5] && map[4 * Chamber.CellsX + 3] && map[2 * Chamber.CellsX + 6]);
		Assert.False(map[2 * Chamber.CellsX + 2] || map[5 * Chamber.CellsX + 5] || map[1 * Chamber.CellsX + 5]);
		// Filling chamber 1 must leave the same cell in chamber 0 empty.
		Assert.False(Map(m_Control.Chambers[0])[2 * Chamber.CellsX + 5]);

		// Clearing rows 3 to 4 must leave row 2 filled.
		chamber.SetBlocks(4, 3, 3, 6, false);
		map = Map(chamber);
		Assert.True(map[2 * Chamber.CellsX + 5]);
		Assert.False(map[3 * Chamber.CellsX + 5]);
	}

	[Fact]
	public void SetBlocksRejectsBadRectangles()
	{
		Chamber chamber = m_Control.Chambers[0];

		Assert.Throws<ArgumentOutOfRangeException>(() => chamber.SetBlocks(Chamber.CellsY, 0, 0, 1, true));
		Assert.Throws<ArgumentOutOfRangeException>(() => chamber.SetBlocks(1, 0, 0, Chamber.CellsX, true));
		// A bottom above the top, then a left past the right, must throw ArgumentException itself,
		// since Assert.Throws matches the exact type.
		Assert.Throws<ArgumentException>(() => chamber.SetBlocks(1, 0, 2, 1, true));
		Assert.Throws<ArgumentException>(() => chamber.SetBlocks(1, 2, 0, 1, true));
	}

	[Fact]
	public void ApplyBlocksMapThenGetBlocksMapGivesTheSameBits()
	{
		BitArray map = new BitArray(Chamber.CellsCount);
		for (int i = 0; i < map.Length; i += 3)
			map[i] = true;

		m_Control.Chambers[3].ApplyBlocksMap(map);

		Assert.Equal(map, Map(m_Control.Chambers[3]));
	}

	[Fact]
	public void BlocksMapsOfAWrongLengthThrow()
	{
		Chamber chamber = m_Control.Chambers[0];

		Assert.Throws<Exception>(() => chamber.GetBlocksMap(new BitArray(Chamber.CellsCount + 1)));
		Assert.Throws<Exception>(() => chamber.ApplyBlocksMap(new BitArray(Chamber.CellsCount - 1)));
	}
}
