using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArtStudio;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.UndoRedo;
using SceneManagerLib;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		[Fact]
		public void Start_ShowsPanelsAndOpensTheFileGivenOnTheCommandLine()
		{
			MainForm form = App.Form;
			Ui.Run(() =>
			{
				Assert.Equal(0, Ui.PendingAnswers);
				Assert.Equal("ArtStudio : sample.arw", form.Text);
				Assert.Equal(2, Scene.Instance.LayersCount);
				ToolStripMenuItem windows = App.Get<ToolStripMenuItem>("panelsWindowsToolStripMenuItem");
				Assert.Equal(4, windows.DropDownItems.OfType<ToolStripMenuItem>().Count(i => i.Checked));
			});
		}
	}
}
