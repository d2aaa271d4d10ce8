/*
 * Checks the start-up state, the release of the engine on dispose, a run of engine calls and the
 * toolbox bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using GameEd;
using Xunit;

public class StartTests : HostedControl
{
	[Fact]
	public void InitGivesTheChambersAndBothDoors()
	{
		Assert.Equal(new[] { 0, 1, 2, 3 }, Array.ConvertAll(m_Control.Chambers, c => c.Index));

		m_Control.PyramidEnterance.CellX = 7;
		// Setting the exit must not change the entrance's cell X.
		m_Control.PyramidExit.CellX = 9;
		Assert.Equal(7, m_Control.PyramidEnterance.CellX);
	}

	[Fact]
	public void DisposingReleasesTheEngine()
	{
		m_Form.Dispose();

		// Once the form is disposed, the control has released the engine, so an LVL save fails
		// with the same message as a bad path.
		Exception e = Assert.Throws<Exception>(() => m_Control.PyramidSave(Path.GetTempFileName(), PyramidSaveType.LVL));
		Assert.Equal("Error writing LVL file", e.Message);
	}

	[Fact]
	public void EngineCallsRun()
	{
		m_Control.Chambers[2].ActivateForEditing();
		m_Control.ShowGrid = true;
		m_Control.AudioMute = true;
		m_Control.PyramidPlay();

		Assert.True(m_Control.ShowGrid && m_Control.AudioMute);
	}

	[Fact]
	public void ToolboxFindsTheBitmap()
	{
		ToolboxBitmapAttribute attribute = (ToolboxBitmapAttribute) TypeDescriptor.GetAttributes(typeof(GameEdControl))[typeof(ToolboxBitmapAttribute)];

		Assert.Equal(new Size(16, 16), attribute.GetImage(typeof(GameEdControl)).Size);
	}
}
