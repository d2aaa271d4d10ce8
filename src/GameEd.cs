/*
 * Hosts the native editor in a Windows Forms control and exposes the level as managed objects. The
 * constructor only builds the control. Init must then create the native app on the control's
 * window, one Chamber per native chamber, both doors, and the link that mirrors the Monsters list
 * to the native side. While the app exists, each idle pass steps it and posts a message so that
 * idle keeps firing. PyramidSave writes either the native LVL format or a managed KVL stream, and
 * Dispose destroys the native app.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace GameEd
{
	public enum PyramidSaveType
	{
		KVL,
		LVL
	}

	public enum PyramidColor
	{
		Yellow,
		Blue,
		Brown,
		Green
	}

	[ToolboxBitmap(typeof(GameEdControl), "Game")]
	unsafe public class GameEdControl : UserControl
	{
		private unsafe void* m_pApp;

		private bool m_bAudioMute;
		private bool m_bShowGrid;

		private PyramidColor m_PyramidColor;
		private Chamber[] m_aChambers;
		private BindingList<Monster> m_lstMonsters;
		private ExitDoor m_PyramidEnterance;
		private ExitDoor m_PyramidExit;

		private System.ComponentModel.Container components;

		public unsafe GameEdControl()
		{
			m_bAudioMute = false;
			m_PyramidColor = PyramidColor.Yellow;
			m_lstMonsters = new BindingList<Monster>();

			bool bInitialized = false;

			try
			{
				InitializeComponent();
				bInitialized = true;
			}
			finally
			{
				// If InitializeComponent throws, the control is disposed before the exception
				// leaves the constructor.
				if (!bInitialized)
					base.Dispose(true);
			}
		}

		public unsafe void Init()
		{
			// OnIdle checks m_pApp, so subscribing before the app exists does no work until it is
			// created; reading Handle creates the window if it does not exist yet.
			Application.Idle += new EventHandler(OnIdle);

			m_pApp = Module1.CreateApp(Handle.ToPointer());
			if (m_pApp == null)
				throw new Exception("Failed to init game editor control");

			// The chamber count comes from the native app, and each Chamber gets its array
			// position as its index.
			m_aChambers = new Chamber[Module1.ChamberCount(m_pApp)];
			for (int i = 0; i < m_aChambers.Length; i++)
				m_aChambers[i] = new Chamber(i);

			m_PyramidEnterance = new ExitDoor(true, this);
			m_PyramidExit = new ExitDoor(false, this);

			// The engine's monsters follow the list from now on, those added before Init included.
			m_lstMonsters.ListChanged += new ListChangedEventHandler(OnMonsterAddedOrRemove);
			m_lstMonsters.ResetBindings();
		}

		public unsafe void PyramidSave(String fileName, PyramidSaveType saveType)
		{
			if (saveType == PyramidSaveType.LVL)
			{
				IntPtr pchFileName = Marshal.StringToHGlobalAnsi(fileName);

				// The LVL path passes the native side an ANSI copy of the name, freed before the
				// result is checked, and writes nothing here itself.
				Boolean bSuccess = Module1.SaveLvl((SByte*) pchFileName.ToPointer());
				
				Marshal.FreeHGlobal(pchFileName);

				if (!bSuccess)
				{
					throw new Exception("Error writing LVL file");
				}

				return;
			}

			using (FileStream fs = new FileStream(fileName, FileMode.Create))
			using (BinaryWriter bw = new BinaryWriter(fs))
			{
				BinaryFormatter bfmtr = new BinaryFormatter();

				// KVL layout: an int header, then color, chamber count and both doors as single
				// bytes, each door followed by its tag; coordinates and indices are truncated to
				// bytes, while list counts are written as 4-byte ints.
				bw.Write(-1163023408);
				bw.Write((byte) m_PyramidColor);
				bw.Write((byte) m_aChambers.Length);
				bw.Write((byte) m_PyramidEnterance.CellX);
				bw.Write((byte) m_PyramidEnterance.CellY);
				bw.Write((byte) m_PyramidEnterance.SwitchCellX);
				bw.Write((byte) m_PyramidEnterance.SwitchCellY);
				bw.Write((byte) m_PyramidEnterance.OwnerChamber.Index);
				Module1.WriteTag(fs, bfmtr, m_PyramidEnterance.Tag);
				bw.Write((byte) m_PyramidExit.CellX);
				bw.Write((byte) m_PyramidExit.CellY);
				bw.Write((byte) m_PyramidExit.SwitchCellX);
				bw.Write((byte) m_PyramidExit.SwitchCellY);
				bw.Write((byte) m_PyramidExit.OwnerChamber.Index);
				Module1.WriteTag(fs, bfmtr, m_PyramidExit.Tag);

				bw.Write(m_lstMonsters.Count);
				foreach (Monster m in m_lstMonsters)
				{
					bw.Write((byte) m.MosterType);
					bw.Write((byte) m.SpawnCellX);
					bw.Write((byte) m.SpawnCellY);
					bw.Write((byte) m.SpawnChamber.Index);
					Module1.WriteTag(fs, bfmtr, m.Tag);
				}

				BitArray bitArray = new BitArray(Chamber.CellsCount);
				// One blocks map per chamber, 798 bits packed into (798 + 7) / 8 = 100 bytes; the
				// same BitArray and buffer are reused for every chamber.
				byte[] abytes = new byte[(Chamber.CellsCount + 7) / 8];

				foreach (Chamber c in m_aChambers)
				{
					c.GetBlocksMap(bitArray);
					bitArray.CopyTo(abytes, 0);
					bw.Write(abytes);
					Module1.WriteTag(fs, bfmtr, c.Tag);

					bw.Write(c.Gates.Count);
					foreach (Gate g in c.Gates)
					{
						bw.Write((byte) g.CellX);
						bw.Write((byte) g.CellY);
						bw.Write((byte) g.Height);
						bw.Write((byte) (g.LeftToRight ? 1 : 0));
						Module1.WriteTag(fs, bfmtr, g.Tag);
					}

					bw.Write(c.Stairs.Count);
					foreach (Stairs s in c.Stairs)
					{
						bw.Write((byte) s.BaseCellX);
						bw.Write((byte) s.BaseCellY);
						bw.Write((byte) s.Rise);
						bw.Write((byte) (s.RisingLeft ? 1 : 0));
						Module1.WriteTag(fs, bfmtr, s.Tag);
					}

					bw.Write(c.Collectables.Count);
					foreach (Collectable col in c.Collectables)
					{
						bw.Write((byte) col.CellX);
						bw.Write((byte) col.CellY);
						// Type codes: Axe 0, Sword 1, Treasure 2 followed by its color byte, Torch
						// 3.
						if (col is Axe)
						{
							bw.Write((byte) 0);
						}
						else if (col is Sword)
						{
							bw.Write((byte) 1);
						}
						else if (col is Treasure)
						{
							bw.Write((byte) 2);
							bw.Write((byte) ((Treasure) col).TresureColor);
						}
						else if (col is Torch)
						{
							bw.Write((byte) 3);
						}
						Module1.WriteTag(fs, bfmtr, col.Tag);
					}

					bw.Write(c.WallTorches.Count);
					foreach (WallTorch t in c.WallTorches)
					{
						bw.Write((byte) t.CellX);
						bw.Write((byte) t.CellY);
						bw.Write((byte) (t.SwitchedOn ? 1 : 0));
						Module1.WriteTag(fs, bfmtr, t.Tag);
					}
				}

				// The stream ends with a fixed length-prefixed string.
				bw.Write("Sample Studio - Sample Studio - King's Valley Editor Module - 2008 - www.sample-studio.example");

				fs.Close();
			}
		}

		public unsafe void PyramidPlay()
		{
			Module1.PlayPyramid(m_pApp);
		}

		public PyramidColor Color
		{
			get
			{
				return m_PyramidColor;
			}
		}

		public ExitDoor PyramidEnterance
		{
			get
			{
				return m_PyramidEnterance;
			}
		}

		public ExitDoor PyramidExit
		{
			get
			{
				return m_PyramidExit;
			}
		}

		public Chamber[] Chambers
		{
			get
			{
				return m_aChambers;
			}
		}

		public BindingList<Monster> Monsters
		{
			get
			{
				return m_lstMonsters;
			}
		}

		public Boolean AudioMute
		{
			get
			{
				return m_bAudioMute;
			}
			set
			{
				m_bAudioMute = value;
				// The mute call takes no app pointer, unlike ShowGrid.
				Module1.SetAudioMute(value);
			}
		}

		public Boolean ShowGrid
		{
			get
			{
				return m_bShowGrid;
			}
			set
			{
				m_bShowGrid = value;
				Module1.SetShowGrid(m_pApp, value);
			}
		}

		private unsafe void Clean()
		{
			Application.Idle -= new EventHandler(OnIdle);

			// The native app is destroyed only if Init created it.
			if (m_pApp != null)
				Module1.DestroyApp(m_pApp);

			if (components != null)
				components.Dispose();
		}

		private unsafe void OnMonsterAddedOrRemove(object sender, ListChangedEventArgs e)
		{
			Module1.SetMonsters(m_lstMonsters.Select(delegate (Monster m)
			{
				// Monster records come from Module1.NewMonster by type; the owner link lets
				// SpawnChamber resolve its stored index against Chambers.
				if (m.m_pPtr == null)
					m.m_pPtr = Module1.NewMonster((int) m.m_Type);
				m.m_OwnerControl = this;
				return (IntPtr) m.m_pPtr;
			}).ToArray());
		}

		private unsafe void OnIdle(object sender, System.EventArgs e)
		{
			if (m_pApp != null)
			{
				Module1.StepApp();
				// Posting a null message (0) to the control gives the message loop work, so
				// Application.Idle is raised again once the queue drains.
				Module1.PostMessageA((HWND__*) Handle.ToPointer(), 0, 0, 0);
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Navy;
			this.Name = "GameEdControl";
			this.Size = new System.Drawing.Size(296, 238);
			
			this.ResumeLayout(false);
		}

		protected override void Dispose(Boolean bDisposing)
		{
			// Clean runs only on explicit disposal, and the finally makes base disposal happen
			// even if Clean throws; the finalizer path leaves native teardown out.
			if (bDisposing)
			{
				try
				{
					Clean();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
