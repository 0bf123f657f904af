using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication3.Tests
{
	/// <summary>
	/// Each test shows a real Form1, as Main does, and calls its private handlers by reflection.
	/// </summary>
	public class Form1Tests
	{
		static object Get(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		[Fact]
		public void StartLoadsTheImagesAndMenus()
		{
			using(Form1 form = new Form1())
			{
				form.Show();
				Application.DoEvents();
				foreach(string name in new string[]{"imBlock", "imTrack1", "imTrack2", "imTrack3", "imTrack4", "imBoll", "imAim"})
					Assert.NotNull(Get(form, name));
				MainMenu menu = (MainMenu)Get(form, "mainMenu1");
				Assert.Same(menu, form.Menu);
				Assert.Equal("Game", menu.MenuItems[0].Text);
				Assert.Equal(new string[]{"New game", "Next level", "Exit"}, new string[]{menu.MenuItems[0].MenuItems[0].Text, menu.MenuItems[0].MenuItems[1].Text, menu.MenuItems[0].MenuItems[2].Text});
				Assert.Equal("Help", menu.MenuItems[1].Text);
				Assert.Equal("About", menu.MenuItems[1].MenuItems[0].Text);
				Assert.False(((MenuItem)Get(form, "menuItem6")).Enabled);
			}
		}
	}
}
