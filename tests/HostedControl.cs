using System;
using System.Windows.Forms;
using GameEd;

/// <summary>
/// A GameEdControl on a form, initialised as a host does once its handle exists.
/// </summary>
public abstract class HostedControl : IDisposable
{
	protected readonly Form m_Form = new Form();
	protected readonly GameEdControl m_Control = new GameEdControl();

	protected HostedControl()
	{
		m_Form.Controls.Add(m_Control);
		m_Control.Init();
	}

	public void Dispose()
	{
		m_Form.Dispose();
	}
}
