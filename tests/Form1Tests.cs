/*
 * Drives the Socoban window end to end. Each test shows a real Form1 and runs Game > New game
 * through its dialog, answering the dialog from a timer tick while the menu handler is still
 * running. It then sends keys, clicks and paints by invoking the form's private handlers, and
 * reads back private fields and painted pixels. A win is detected by finding yellow in a painted
 * bitmap. Levels come from the file the constructor writes, except in the last test, which
 * switches to the folder of the test assembly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication3.Tests
{
	/// <summary>
	/// Each test shows a real Form1, as Main does, and calls its private handlers by reflection.
	/// Levels come from a Games.txt that the test writes into its own folder.
	/// </summary>
	public class Form1Tests
	{
		// One. is won by one push right. Two. is at x+1, y+1 in mas: the track at (2,2), a wall
		// to its left, balls at (3,2), at (2,3) above the border and at (3,1),(4,1) side by side.
		const string Levels = "One.\n[4*1*1]\n9 2 3 1\nTwo.\n[6*3*4]\n1 1 2 2 3 1\n0 9 2 1 3 1\n1 2 1 1 3 3\n";
		/// <summary>
		/// Reaches private and public instance members alike, so handlers and designer fields can
		/// be read without changing Form1.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with a freshly written
		/// Games.txt.
		/// </summary>
		public Form1Tests()
		{
			string folder = Path.Combine(Path.GetTempPath(), "SocobanTests");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "Games.txt"), Levels);
			// The form is given the bare name Games.txt, so it finds the file through the working
			// directory set here.
			Environment.CurrentDirectory = folder;
		}

		static object Get(object target, string name)
		{
			// GetField returns null for an unknown name, so a renamed field fails here with a
			// NullReferenceException rather than an assertion.
			return target.GetType().GetField(name, All).GetValue(target);
		}

		static void Call(object target, string name, params object[] args)
		{
			// An exception thrown inside the handler arrives wrapped in a
			// TargetInvocationException.
			target.GetType().GetMethod(name, All).Invoke(target, args);
		}

		static void Key(Form1 form, Keys key)
		{
			Call(form, "Form1_KeyDown", form, new KeyEventArgs(key));
		}

		static Form1 Show()
		{
			Form1 form = new Form1();
			form.Show();
			// Handles the messages queued by showing the window before the test goes on.
			Application.DoEvents();
			return form;
		}

		// Game > New game, with the dialog handled by a timer while it is shown.
		static void NewGame(Form1 form, Action<NewGame> inDialog)
		{
			NewGame dialog = (NewGame)Get(form, "myNewGame");
			// This Timer is the Windows Forms one, so its tick runs on this thread whenever a
			// message loop pumps. The dialog's own loop does that while it is shown.
			using(Timer timer = new Timer())
			{
				timer.Interval = 100;
				// The timer stops first so the callback runs once, even if a later tick would
				// arrive before it finishes.
				timer.Tick += delegate { timer.Stop(); inDialog(dialog); };
				timer.Start();
				// The call comes back only once the dialog has been answered, so inDialog must
				// close it.
				Call(form, "menuItem3_Click", form, EventArgs.Empty);
			}
		}

		static void Choose(NewGame dialog, string name)
		{
			((ListBox)Get(dialog, "CB")).SelectedItem = name;
			((Button)Get(dialog, "button1")).PerformClick();
		}

		static Form1 Start(string name)
		{
			Form1 form = Show();
			NewGame(form, d => Choose(d, name));
			return form;
		}

		// What Form1_Paint draws into a window-sized bitmap.
		static Bitmap Paint(Form1 form)
		{
			// The bitmap is the size of the designer's 600 by 450 client area.
			Bitmap bitmap = new Bitmap(600, 450);
			using(Graphics g = Graphics.FromImage(bitmap))
				Call(form, "Form1_Paint", form, new PaintEventArgs(g, new Rectangle(0, 0, 600, 450)));
			return bitmap;
		}

		static bool DrawsWinMessage(Form1 form)
		{
			using(Bitmap bitmap = Paint(form))
			{
				for(int x=0;x<bitmap.Width;x++)
					for(int y=0;y<bitmap.Height;y++)
						if(bitmap.GetPixel(x, y).ToArgb()==Color.Yellow.ToArgb()) return true;
			}
			return false;
		}

		[Fact]
		public void StartLoadsTheImagesAndMenus()
		{
			using(Form1 form = Show())
			{
				foreach(string name in new string[]{"imBlock", "imTrack1", "imTrack2", "imTrack3", "imTrack4", "imBoll", "imAim"})
					Assert.NotNull(Get(form, name));
				Menu menu = form.Menu;
				Assert.Same(Get(form, "mainMenu1"), menu);
				Assert.Equal("Game", menu.MenuItems[0].Text);
				Assert.Equal(new string[]{"New game", "Next level", "Exit"}, new string[]{menu.MenuItems[0].MenuItems[0].Text, menu.MenuItems[0].MenuItems[1].Text, menu.MenuItems[0].MenuItems[2].Text});
				Assert.Equal("Help", menu.MenuItems[1].Text);
				Assert.Equal("About", menu.MenuItems[1].MenuItems[0].Text);
				// Next level stays disabled until a level has been chosen.
				Assert.False(menu.MenuItems[0].MenuItems[1].Enabled);
			}
		}

		[Fact]
		public void NewGameListsTheLevelsOnceAndLoadsTheChosenOne()
		{
			using(Form1 form = Start("Two."))
			{
				NewGame dialog = (NewGame)Get(form, "myNewGame");
				Assert.Equal("Two.", dialog.GameName);
				Assert.Equal(new string[]{"One.", "Two."}, dialog.GameList);
				Assert.Equal("Socoban - Two.", form.Text);
				Assert.True(((MenuItem)Get(form, "menuItem6")).Enabled);
				int[,] mas = form.mas;
				// The zero border on every side means the 8 by 5 array holds a 6 by 3 interior.
				Assert.Equal(8, mas.GetLength(0));
				Assert.Equal(5, mas.GetLength(1));
				for(int x=0;x<8;x++)
					Assert.True(mas[x,0]==0 && mas[x,4]==0);
				for(int y=0;y<5;y++)
					Assert.True(mas[0,y]==0 && mas[7,y]==0);
				Assert.True(mas[3,2]==2 && mas[2,3]==2 && mas[3,1]==2 && mas[4,1]==2 && mas[1,2]==0);
				Assert.Equal(new Point[]{new Point(5,1), new Point(5,2), new Point(5,3), new Point(6,3)}, form.Aims);
				Assert.True(mas[5,1]==1 && mas[6,3]==1);
				Assert.Equal(2, (int)Get(form, "TekX"));
				Assert.Equal(2, (int)Get(form, "TekY"));
				// The track's own cell holds 1, like the aims, while its position is kept in TekX
				// and TekY.
				Assert.Equal(1, mas[2,2]);

				// Opened again and cancelled: each name is listed once, and the level stays.
				NewGame(form, d => ((Button)Get(d, "button2")).PerformClick());
				// With two names in the file, a count of 2 shows that reopening the dialog did not
				// append the list again.
				Assert.Equal(2, ((ListBox)Get(dialog, "CB")).Items.Count);
				Assert.Equal("Socoban - Two.", form.Text);
			}
		}

		[Fact]
		public void ArrowsMoveAndPushButWallsAndBallPairsBlock()
		{
			using(Form1 form = Start("Two."))
			{
				// Trace from (2,2): left is the wall at (1,2). Down pushes the ball at (2,3)
				// toward the border at (2,4), so neither move happens.
				Key(form, Keys.Left);   // a wall
				Key(form, Keys.Down);   // a ball against the border
				Assert.Equal(2, (int)Get(form, "TekX"));
				Assert.Equal(2, (int)Get(form, "TekY"));
				Assert.Equal(2, form.mas[2,3]);

				Key(form, Keys.Up);     // a free cell
				Assert.Equal(1, (int)Get(form, "TekY"));
				// The ball at (3,1) has another ball at (4,1) behind it, so nothing moves and the
				// aim at (5,1) keeps its 1.
				Key(form, Keys.Right);  // a ball against a ball
				Assert.Equal(2, (int)Get(form, "TekX"));
				Assert.True(form.mas[3,1]==2 && form.mas[4,1]==2 && form.mas[5,1]==1);

				Key(form, Keys.Down);
				// From (2,2), the ball at (3,2) goes to (4,2), and the track steps onto (3,2).
				Key(form, Keys.Right);  // a ball pushed into a free cell
				Assert.Equal(3, (int)Get(form, "TekX"));
				Assert.Equal(2, (int)Get(form, "TekY"));
				Assert.True(form.mas[2,2]==1 && form.mas[4,2]==2);
				Assert.True(form.Status);

				// In a window smaller than the level and scrolled, the track's new cell is redrawn
				// and drawn where it shows.
				form.ClientSize = new Size(90, 60);
				form.AutoScrollPosition = new Point(60, 30);
				Application.DoEvents();
				// AutoScrollPosition reads back as negative offsets, so adding it maps level cell
				// (2,2), at pixel (60,60), to where that cell shows. The next assertion confirms
				// the scroll took effect.
				Rectangle cell = new Rectangle(new Point(60, 60) + (Size)form.AutoScrollPosition, new Size(30, 30));
				Assert.NotEqual(new Point(60, 60), cell.Location);
				bool redrawn = false;
				form.Invalidated += delegate(object sender, InvalidateEventArgs e) { if(e.InvalidRect.Contains(cell)) redrawn = true; };
				// The move goes from (3,2) back to (2,2), so the handler must invalidate the
				// scrolled rectangle rather than the unscrolled one.
				Key(form, Keys.Left);
				Assert.True(redrawn);
				using(Bitmap bitmap = Paint(form))
					Assert.Equal(Color.FromArgb(48, 208, 255).ToArgb(), bitmap.GetPixel(cell.X + 15, cell.Y + 15).ToArgb());
			}
		}

		[Fact]
		public void WinShowsTheMessageAndAClickLoadsTheNextLevel()
		{
			using(Form1 form = Start("One."))
			{
				Assert.False(DrawsWinMessage(form));
				Key(form, Keys.Right);
				// Refresh forces a real paint of the form after the winning push.
				form.Refresh();
				Assert.False(form.Status);
				Assert.True(DrawsWinMessage(form));

				// Any click made while the win is shown loads the following level.
				Call(form, "Form1_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
				Assert.Equal("Socoban - Two.", form.Text);
				Assert.True(form.Status);
			}
		}

		[Fact]
		public void NextLevelGoesOnAndWrapsToTheFirst()
		{
			using(Form1 form = Start("One."))
			{
				Call(form, "menuItem6_Click", form, EventArgs.Empty);
				Assert.Equal("Socoban - Two.", form.Text);
				// With two levels, going past the last one returns to the first.
				Call(form, "menuItem6_Click", form, EventArgs.Empty);
				Assert.Equal("Socoban - One.", form.Text);
			}
		}

		[Fact]
		public void NewGameCancelledAtStartShowsNoWinMessage()
		{
			using(Form1 form = Show())
			{
				NewGame(form, d => ((Button)Get(d, "button2")).PerformClick());
				Assert.False(((MenuItem)Get(form, "menuItem6")).Enabled);
				Assert.False(DrawsWinMessage(form));
			}
		}

		[Fact]
		public void EveryShippedLevelLoadsWithAsManyBallsAsAims()
		{
			// Only here are the shipped levels read, from the folder that holds the test assembly.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			using(Form1 form = Show())
			{
				// Opening and cancelling the dialog fills its list with every level name.
				NewGame(form, d => ((Button)Get(d, "button2")).PerformClick());
				ListBox list = (ListBox)Get(Get(form, "myNewGame"), "CB");
				string[] names = new string[list.Items.Count];
				list.Items.CopyTo(names, 0);
				Assert.True(names.Length >= 3);
				foreach(string name in names)
				{
					NewGame(form, d => Choose(d, name));
					Assert.Equal("Socoban - " + name, form.Text);
					int balls = 0;
					foreach(int cell in form.mas)
						if(cell==2) balls++;
					Assert.Equal(form.Aims.Length, balls);
					foreach(Point aim in form.Aims)
						Assert.Equal(1, form.mas[aim.X, aim.Y]);
				}
			}
		}
	}
}
