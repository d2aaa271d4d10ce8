/*
 * Checks monster spawn data and door fields through the control.
 */
using GameEd;
using Xunit;

public class MonsterAndDoorTests : HostedControl
{
	[Fact]
	public void AMonsterKeepsItsSpawnCellAndChamber()
	{
		Monster monster = new Monster(Monster.Type.Jugglie);
		m_Control.Monsters.Add(monster);

		monster.SpawnCellX = 12;
		// The spawn cell is held as an unsigned 16-bit value, so -1 reads back as 65535.
		monster.SpawnCellY = -1;
		monster.SpawnChamber = m_Control.Chambers[2];

		Assert.Equal(new[] { 12, 65535 }, new[] { monster.SpawnCellX, monster.SpawnCellY });
		Assert.Same(m_Control.Chambers[2], monster.SpawnChamber);
	}

	[Fact]
	public void DoorsKeepTheirCellsSwitchCellsAndOwnerChamber()
	{
		ExitDoor door = m_Control.PyramidExit;

		door.CellX = 1; door.CellY = 2; door.SwitchCellX = 3; door.SwitchCellY = 4;
		door.OwnerChamber = m_Control.Chambers[3];

		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { door.CellX, door.CellY, door.SwitchCellX, door.SwitchCellY });
		Assert.Same(m_Control.Chambers[3], door.OwnerChamber);
		// This test never assigns the entrance, and it reports chamber 0 as its owner.
		Assert.Same(m_Control.Chambers[0], m_Control.PyramidEnterance.OwnerChamber);
	}
}
