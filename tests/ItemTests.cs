/*
 * Checks that items in a chamber's lists read back the values set on them, including after a
 * removal from the middle of a list and after a move between chambers.
 */
using System;
using GameEd;
using Xunit;

public class ItemTests : HostedControl
{
	[Fact]
	public void EachCollectableKindReadsBackItsCells()
	{
		Chamber chamber = m_Control.Chambers[0];
		Collectable[] collectables = { new Axe(), new Sword(), new Treasure(Treasure.Color.Purple), new Torch() };

		for (int i = 0; i < collectables.Length; i++)
		{
			// Each item joins the list before its cells are set; the sword at index 1, for
			// example, gets cell 11, 19.
			chamber.Collectables.Add(collectables[i]);
			collectables[i].CellX = 10 + i;
			collectables[i].CellY = 20 - i;
		}

		for (int i = 0; i < collectables.Length; i++)
			Assert.Equal(new[] { 10 + i, 20 - i }, new[] { collectables[i].CellX, collectables[i].CellY });
		// The treasure also keeps the colour given to its constructor.
		Assert.Equal(Treasure.Color.Purple, ((Treasure) collectables[2]).TresureColor);
	}

	[Fact]
	public void GateStairsAndWallTorchReadBackWhatWasSet()
	{
		Chamber chamber = m_Control.Chambers[1];
		Gate gate = new Gate();
		Stairs stairs = new Stairs();
		WallTorch torch = new WallTorch();
		chamber.Gates.Add(gate);
		chamber.Stairs.Add(stairs);
		chamber.WallTorches.Add(torch);

		gate.CellX = 1; gate.CellY = 2; gate.Height = 3; gate.LeftToRight = true;
		stairs.BaseCellX = 4; stairs.BaseCellY = 5; stairs.Rise = 6; stairs.RisingLeft = true;
		torch.CellX = 7; torch.CellY = 8; torch.SwitchedOn = true;

		Assert.Equal(new[] { 1, 2, 3 }, new[] { gate.CellX, gate.CellY, gate.Height });
		Assert.Equal(new[] { 4, 5, 6 }, new[] { stairs.BaseCellX, stairs.BaseCellY, stairs.Rise });
		Assert.Equal(new[] { 7, 8 }, new[] { torch.CellX, torch.CellY });
		Assert.True(gate.LeftToRight && stairs.RisingLeft && torch.SwitchedOn);

		// Switching the torch back off must read back false too.
		torch.SwitchedOn = false;
		Assert.False(torch.SwitchedOn);
	}

	[Fact]
	public void RemovingFromTheMiddleLeavesTheOthersValues()
	{
		Chamber chamber = m_Control.Chambers[2];
		for (int i = 0; i < 3; i++)
		{
			chamber.Gates.Add(new Gate());
			chamber.Gates[i].Height = 100 + i;
		}

		// The heights were 100, 101 and 102; dropping index 1 must move 102 to index 1 with its
		// value unchanged.
		chamber.Gates.RemoveAt(1);

		Assert.Equal(new[] { 100, 102 }, new[] { chamber.Gates[0].Height, chamber.Gates[1].Height });
	}

	[Fact]
	public void AnItemMovedToAnotherChamberKeepsItsValues()
	{
		Stairs stairs = new Stairs();
		m_Control.Chambers[0].Stairs.Add(stairs);
		stairs.Rise = 9;

		m_Control.Chambers[0].Stairs.Remove(stairs);
		// A fresh fixture's chamber 3 holds no stairs, so the moved stairs land at index 0.
		m_Control.Chambers[3].Stairs.Add(stairs);

		Assert.Equal(9, m_Control.Chambers[3].Stairs[0].Rise);
	}
}
