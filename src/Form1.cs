/*
 * Runs a box-pushing puzzle on a scrollable form. loadLevel reads the level named GameName from
 * Games.txt into the grid mas and the Aims list. Form1_KeyDown turns and moves the track, pushing
 * a ball ahead when the cell beyond is free, then updates mas and TekX/TekY and invalidates only
 * the changed cells. Form1_Paint redraws the board, counts balls on aims and sets Status false
 * once all are covered, which shows the win message. A click or the next-level menu then calls
 * getNext, which loads the following name from the list the NewGame dialog collected.
 */
namespace WindowsApplication3
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;


	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Facing of the track; chooses which of the four track images Form1_Paint draws on its
		/// cell.
		/// </summary>
		enum Arrow {left, right, up, down};
		/// <summary>
		/// Side of one board cell in pixels; grid indices are multiplied by it for drawing,
		/// invalidation and the scroll size.
		/// </summary>
		private static int CellSize=30;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Board size in cells, including the one-cell wall border loadLevel adds on each side
		/// (file size + 2).
		/// </summary>
		private int RazmerX;
		private int RazmerY;
		/// <summary>
		/// Column and row of the track in mas.
		/// </summary>
		private int TekX;
		private int TekY;
		private Image imBlock;
		private Image imTrack1, imTrack2, imTrack3, imTrack4;
		private Image imBoll;
		private Image imAim;
		private Arrow Arr = Arrow.left;  // Direction track
		/// <summary>
		/// Board cells indexed [x, y]: 0 wall, 1 free, 2 ball. After the track's first move its own
		/// cell holds 0 as well, which is why Form1_Paint skips the wall image at TekX, TekY.
		/// </summary>
		public int[,] mas;
		/// <summary>
		/// Aim cells in board coordinates; mas stores the cell under an aim as free, so aims exist
		/// only here.
		/// </summary>
		public Point[] Aims;  // Aims for boalls
		/// <summary>
		/// Level name matched exactly, trailing dot included, against the name lines of Games.txt.
		/// </summary>
		public string GameName="";
		/// <summary>
		/// True while a level is played; key input is ignored while false, and false with menuItem6
		/// enabled means the level was won.
		/// </summary>
		public bool Status = false;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem4;
		public Form1 MainForm;
		/// <summary>
		/// One dialog for the form's lifetime, so the GameList from its last OK stays available to
		/// getNext.
		/// </summary>
		private NewGame myNewGame = new NewGame();
	
		public Form1()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}
		private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Paint game level
			e.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);  // The board follows the scroll
			// Before any level is loaded Status is false, so the board loop never touches the
			// still unset mas.
			if(Status)
			{
				if(Aims!=null)
				{
					// Aims are drawn first so a ball or the track standing on an aim is painted
					// over it.
					for(int i=0;i<=Aims.Length-1;i++)  // Paint aims
						e.Graphics.DrawImage(imAim, (Aims[i].X)*CellSize, (Aims[i].Y)*CellSize, CellSize, CellSize);
				}

				// Balls standing on an aim, accumulated across the grid as cells are visited.
				int count=0;

				for(int i=0;i<=RazmerX-1;i++)
				{
					for(int j=0;j<=RazmerY-1;j++)
					{
						if(mas[i,j]==2)
						{
							for(int rep=0;rep<=Aims.Length-1;rep++)  // check for coordinate boals with aim. If true - count++.
								if((Aims[rep].X==i)&&(Aims[rep].Y==j)) count++;
						}
							
						if(mas[i,j]==0 && !(i==TekX && j==TekY))  // Paint wall
							e.Graphics.DrawImage(imBlock, i*CellSize, j*CellSize, CellSize, CellSize);

						if(mas[i,j]==1)   // Free block 
						{}

						if(mas[i,j]==2)   // Boalls 
							e.Graphics.DrawImage(imBoll, i*CellSize, j*CellSize, CellSize, CellSize);
						
						if((i==TekX)&&(j==TekY))  // Track
						{
							switch(Arr)
							{
								case Arrow.right:
									e.Graphics.DrawImage(imTrack1, i*CellSize, j*CellSize, CellSize, CellSize);
									break;
								case Arrow.left:
									e.Graphics.DrawImage(imTrack2, i*CellSize, j*CellSize, CellSize, CellSize);
									break;
								case Arrow.up:
									e.Graphics.DrawImage(imTrack3, i*CellSize, j*CellSize, CellSize, CellSize);
									break;
								case Arrow.down:
									e.Graphics.DrawImage(imTrack4, i*CellSize, j*CellSize, CellSize, CellSize);
									break;
							}
						}
						// Because count grows during the scan, this matches at the cell where the
						// last covered aim is counted; Status false plus a full invalidate makes
						// the next paint show the message instead of the check.
						if((Aims.Length==count)&&(Status == true))  // Check for win game and show message.
						{
							Status = false;
							this.Invalidate();
						}
					}
				}
			}
			// Reset so the message is placed in window coordinates and does not scroll with the
			// board.
			e.Graphics.ResetTransform();  // The message stays in the window
			// menuItem6 is enabled only once a level has been loaded, so the message never
			// appears at startup.
			if((Status == false)&&(menuItem6.Enabled == true))
			{
				// Show mesage
				FontFamily font = new FontFamily("Verdana");
				Font drawFont = new Font(font, 20, FontStyle.Bold);
				// Roughly centred on the level, never left of the window. For RazmerX=20, x = 10*30-250 = 50.
				e.Graphics.DrawString("Congretulations! You are win!\n    Click mouse to continue.", drawFont, Brushes.Yellow, Math.Max(0, (float)RazmerX/2*CellSize-250),(float) RazmerY/2*CellSize-50);
				drawFont.Dispose();
				font.Dispose();
			}
		}

		/// <summary>
		/// The image list order fixes the roles: 0 to 3 track facing right, left, up, down, 4 wall,
		/// 5 ball, 6 aim.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Load image
			imBlock = this.imageList1.Images[4];
			imTrack1 = this.imageList1.Images[0];
			imTrack2 = this.imageList1.Images[1];
			imTrack3 = this.imageList1.Images[2];
			imTrack4 = this.imageList1.Images[3];
			imBoll = this.imageList1.Images[5];
			imAim = this.imageList1.Images[6];
		}

		/// <summary>
		/// Clicks while playing, or before the first level is loaded, do nothing.
		/// </summary>
		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Legvel completed! - Do it!
			if((Status == false)&&(menuItem6.Enabled == true)) getNext();
		}


		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{			
			if(Status)
			{
				// Each direction sits in its own try, so an index that throws only drops that
				// direction's step; the facing has already been set.
				try
				{
					switch(e.KeyCode)
					{
						case Keys.Left :
							Arr = Arrow.left;
							break;
						case Keys.Right :
							Arr = Arrow.right;
							break;
						case Keys.Up :
							Arr = Arrow.up;
							break;
						case Keys.Down :
							Arr = Arrow.down;
							break;
					}
				
					// The track's own cell is redrawn so a turn in place shows; every rectangle is
					// offset by the scroll position because Paint draws the board shifted by it.
					Rectangle dirtyRect = new Rectangle(TekX*CellSize, TekY*CellSize, CellSize, CellSize);
					dirtyRect.Offset(this.AutoScrollPosition);
					this.Invalidate(dirtyRect);
	 
					//left
					if(e.KeyCode==Keys.Left && mas[TekX-1,TekY]==2 && !(TekX-1==RazmerX) && (!(mas[TekX-1,TekY]==2) || !(mas[TekX-2,TekY]==2)) && (!(mas[TekX-1,TekY]==2) || !(mas[TekX-2,TekY]==0)))
					{
						// Push: the ball ahead moves one cell further left when that cell is
						// neither ball nor wall. Example: track at (3,2), ball at (2,2), free
						// (1,2) gives (2,2)=1 and (1,2)=2.
						mas[TekX-1,TekY]=1;
						mas[TekX-2,TekY]=2;
						Rectangle dirtyRect2 = new Rectangle((TekX-2)*CellSize, TekY*CellSize, CellSize, CellSize);
						dirtyRect2.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect2);

					}
					// Checked after the push, so a pushed ball has left a free cell and the track
					// steps in; a wall, or a ball blocked by a ball or wall, stops it. The
					// rectangle spans the new and old cells.
					if(e.KeyCode==Keys.Left && !(mas[TekX-1,TekY]==0) && (!(mas[TekX-2,TekY]==2) || !(mas[TekX-1,TekY]==2)) && (!(mas[TekX-2,TekY]==0) || !(mas[TekX-1,TekY]==2)))
					{
						mas[TekX,TekY]=1;
						mas[TekX-1,TekY]=0;
						Rectangle dirtyRect3 = new Rectangle((TekX-1)*CellSize, TekY*CellSize, CellSize*2, CellSize);
						dirtyRect3.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect3);			  
						TekX-=1;

					}
				}
				catch
				{
				}

				//right
				try
				{
					// Same push rule to the right, reading two cells past the track.
					if(e.KeyCode==Keys.Right && mas[TekX+1,TekY]==2 && !(TekX+1==RazmerX) && (!(mas[TekX+1,TekY]==2) || !(mas[TekX+2,TekY]==2)) && (!(mas[TekX+1,TekY]==2) || !(mas[TekX+2,TekY]==0)))
					{
						mas[TekX+1,TekY]=1;
						mas[TekX+2,TekY]=2;
						Rectangle dirtyRect2 = new Rectangle((TekX+2)*CellSize, TekY*CellSize, CellSize, CellSize);
						dirtyRect2.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect2);
						
					}
					// Move right; the rectangle starts at the old cell and is two cells wide.
					if(e.KeyCode==Keys.Right && !(mas[TekX+1,TekY]==0) && (!(mas[TekX+2,TekY]==2) || !(mas[TekX+1,TekY]==2)) && (!(mas[TekX+2,TekY]==0) || !(mas[TekX+1,TekY]==2)))
					{
						mas[TekX,TekY]=1;
						mas[TekX+1,TekY]=0;
						Rectangle dirtyRect3 = new Rectangle(TekX*CellSize, TekY*CellSize, CellSize*2, CellSize);
						dirtyRect3.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect3);				  
						TekX+=1;
						
					}
				}
				catch
				{
				}
		   
				//up
				try
				{
					// Upward push; the ball goes to row TekY-2.
					if(e.KeyCode==Keys.Up && mas[TekX,TekY-1]==2 && (!(mas[TekX,TekY-1]==2) || !(mas[TekX,TekY-2]==2)) && (!(mas[TekX,TekY-1]==2) || !(mas[TekX,TekY-2]==0)))
					{
						mas[TekX,TekY-1]=1;
						mas[TekX,TekY-2]=2;
						Rectangle dirtyRect2 = new Rectangle(TekX*CellSize, (TekY-2)*CellSize, CellSize, CellSize);
						dirtyRect2.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect2);

					}
					// Move up; the rectangle spans the new cell and the old one below it.
					if(e.KeyCode==Keys.Up && !(mas[TekX,TekY-1]==0) && (!(mas[TekX,TekY-2]==2) || !(mas[TekX,TekY-1]==2)) && (!(mas[TekX,TekY-2]==0) || !(mas[TekX,TekY-1]==2)))
					{
						mas[TekX,TekY]=1;
						mas[TekX,TekY-1]=0;
						Rectangle dirtyRect3 = new Rectangle(TekX*CellSize, (TekY-1)*CellSize, CellSize, CellSize*2);
						dirtyRect3.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect3);				  
						TekY-=1;

					}
				}
				catch
				{
				}

				//down
				try
				{
					// Downward push; this rectangle covers both the vacated cell and the ball's
					// new cell.
					if(e.KeyCode==Keys.Down && mas[TekX,TekY+1]==2 && (!(mas[TekX,TekY+1]==2) || !(mas[TekX,TekY+2]==2)) && (!(mas[TekX,TekY+1]==2) || !(mas[TekX,TekY+2]==0)))
					{
						mas[TekX,TekY+1]=1;
						mas[TekX,TekY+2]=2;
						Rectangle dirtyRect2 = new Rectangle(TekX*CellSize, (TekY+1)*CellSize, CellSize, CellSize*2);
						dirtyRect2.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect2);
						
					}
					// Move down after any push, with the same blocking rule.
					if(e.KeyCode==Keys.Down && !(mas[TekX,TekY+1]==0) && (!(mas[TekX,TekY+2]==2) || !(mas[TekX,TekY+1]==2)) && (!(mas[TekX,TekY+2]==0) || !(mas[TekX,TekY+1]==2)))
					{
						mas[TekX,TekY]=1;
						mas[TekX,TekY+1]=0;
						Rectangle dirtyRect3 = new Rectangle(TekX*CellSize, TekY*CellSize, CellSize, CellSize*2);
						dirtyRect3.Offset(this.AutoScrollPosition);
						this.Invalidate(dirtyRect3);				  
						TekY+=1;
						
					}
				}
				catch
				{
				}
			}
		}


		/// <summary>
		/// Scans all of Games.txt: a line ending in '.' is a level name, and under the name equal
		/// to GameName a '[W*H*N]' header sizes the board and aims, then space-separated rows fill
		/// it. File cells shift by one for the border, so file cell (0,0) lands in mas[1,1].
		/// </summary>
		private void loadLevel()
		{
			// Load game from file.
			StreamReader sr = File.OpenText("Games.txt");
			string s=null;
			int curY=0;
			string levelName="";
			int aimIndex=0;
			// levelName holds the last name line seen. A header and its rows belong to the name above
			// them, up to the next name line.
			while ((s=sr.ReadLine())!=null)
			{
				if(s.Length==0) continue;  // Skip empty lines
				if(s[s.Length-1]=='.') levelName = s;

				if((s[0]=='[') && (levelName==GameName))
				{
					// Example "[5*4*2]": part 0 "[5" loses its bracket to give 5, part 1 gives 4,
					// part 2 "2]" loses its bracket to give 2, so RazmerX=7, RazmerY=6 and two
					// aims.
					string str = s.Split('*')[0];
					str=str.Remove(0,1);
					RazmerX=Convert.ToInt32(str)+2;  // Horizontal level size
					str=s.Split('*')[1];
					RazmerY=Convert.ToInt32(str)+2;   // Vertical level size
					str=s.Split('*')[2];
					str=str.Remove(str.Length-1,1);
					Aims=new Point[Convert.ToInt32(str)];
					Status=true;
					// A fresh array is all 0, so the border and any cell no row supplies stay
					// wall.
					mas=new int[RazmerX,RazmerY];    // Level
				}
				// Row lines are those that are neither header nor name; curY counts only the
				// selected level's rows.
				if((levelName==GameName)&&(s[0]!='[')&&(s[s.Length-1]!='.'))  // Load game and level
				{
					string[] cells = s.Split(' ');
					for(int i=0;i<=cells.Length-1;i++)
					{
						string b = cells[i];
						// 9 marks the start, stored as free with the track placed there. A token
						// that is not a number makes Convert.ToInt32 throw FormatException, which
						// is not caught here.
						if(Convert.ToInt32(b)==9)     // Start position track
						{
							mas[i+1,curY+1]=1;
							TekX=i+1;
							TekY=curY+1;
						}
						else 
							if(Convert.ToInt32(b)==3) // Aims
						{
							// 3 marks an aim, stored as free; rows with more 3s than the header's
							// third number make Aims[aimIndex] throw IndexOutOfRangeException.
							Aims[aimIndex].X=i+1;
							Aims[aimIndex].Y=curY+1;
							aimIndex++;
							mas[i+1,curY+1] = 1;
						}
						else mas[i+1,curY+1]=Convert.ToInt32(b);
					}
					curY++;
				}
			}
			sr.Close();

			// Scroll area matches the whole board so levels larger than the window can be
			// scrolled.
			this.AutoScrollMinSize = new Size(RazmerX*CellSize, RazmerY*CellSize);
			this.Text = "Socoban - " + GameName;
			this.Invalidate();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Click New game
			if(myNewGame.ShowDialog() == DialogResult.OK)
			{
				GameName = myNewGame.GameName;
				// An empty name means the dialog closed with OK but no list item selected.
				if(GameName=="")
					MessageBox.Show("Level not selected!");
				else
				{
					loadLevel();
					// Enabling menuItem6 also unlocks the win message and click-to-advance, which
					// both test it.
					menuItem6.Enabled = true;
				}
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{

		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Socoban 1.0 2002 \nCopyright Ivan Petrov\nwww.socoban-author.example");
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}


		/// <summary>
		/// Loads the name after GameName in the dialog's list, wrapping to the first when GameName
		/// is last or absent: for {A., B., C.}, B. loads C. and C. loads A. Does nothing until a
		/// list has been taken from the dialog.
		/// </summary>
		private void getNext()  // Begin next level
		{
			if(myNewGame.GameList==null || myNewGame.GameList.Length==0) return;

			bool endmas = true;

			for(int i=0;i<=myNewGame.GameList.Length-1;i++)
				if(myNewGame.GameList[i]==GameName)
				{
					if(i!=myNewGame.GameList.Length-1)
					{
						GameName = myNewGame.GameList[i+1];
						loadLevel();
						endmas = false;
					}
					break;
				}
			if(endmas)
			{
				GameName = myNewGame.GameList[0];
				loadLevel();
			}
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			getNext();  // Begin next level
		}

	}
}
