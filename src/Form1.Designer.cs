namespace WindowsApplication3
{
	public partial class Form1
	{
		/// <summary>
		/// The images are blank placeholders, embedded in the exe. Their order is the one
		/// Form1_Load reads.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(30, 30);
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Track1.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Track2.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Track3.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Track4.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Block.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Boll.png"));
			this.imageList1.Images.Add(new System.Drawing.Bitmap(typeof(Form1), "Aim.png"));
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
										this.menuItem1,
										this.menuItem4});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
										this.menuItem3,
										this.menuItem6,
										this.menuItem2});
			this.menuItem1.Text = "Game";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "New game";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Enabled = false;
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "Next level";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "Exit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
										this.menuItem5});
			this.menuItem4.Text = "Help";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 0;
			this.menuItem5.Text = "About";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// Form1
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(600, 450);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Socoban";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
		}
	}
}
