/*
 * Level picker dialog: on load it fills the list box with every line of Games.txt ending in '.',
 * and OK or a double-click copies the selected text to GameName and all listed names to GameList
 * before closing with DialogResult.OK. Form1 reads both after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using WindowsApplication3;

namespace WindowsApplication3
{
	public class NewGame : System.Windows.Forms.Form
	{
		public string [] GameList;
		private System.Windows.Forms.ListBox CB;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;
		public string GameName="";

		public NewGame()
		{
		
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.CB = new System.Windows.Forms.ListBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.CB.Anchor= (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |AnchorStyles.Right);
			this.CB.Name = "CB";
			this.CB.Size = new System.Drawing.Size(176, 212);
			this.CB.TabIndex = 4;
			this.CB.DoubleClick += new EventHandler(button1_Click);
			this.panel1.Anchor= (AnchorStyles.Bottom | AnchorStyles.Left |AnchorStyles.Right);
			this.panel1.Controls.AddRange(new Control[]{this.button2,
								  this.button1});
			this.panel1.Location = new System.Drawing.Point(0, 216);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(176, 40);
			this.panel1.TabIndex = 5;
			this.button2.DialogResult= DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(88, 8);
			this.button2.Name = "button2";
			this.button2.TabIndex = 5;
			this.button2.Text = "Cancel";
			this.button2.Click += new EventHandler(button2_Click);
			this.button1.DialogResult = DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(8, 8);
			this.button1.Name = "button1";
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			this.button1.Click += new EventHandler(button1_Click);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(176, 261);
			this.Controls.AddRange(new Control[]{this.panel1,
							     this.CB});
			this.Name = "NewGame";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Game level";
			this.Load += new EventHandler(NewGame_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void NewGame_Load(object sender, System.EventArgs e)
		{
			// Load all level. Comment(level header) write end .
			StreamReader sr = File.OpenText("Games.txt");
			string s=null;
			// Cleared first so a repeated load does not list names twice.
			CB.Items.Clear();
			while ((s=sr.ReadLine())!=null)
			{
				if(s.Length==0) continue;  // Skip empty lines
				if(s[s.Length-1]=='.')
					CB.Items.Add(s);
			}
			sr.Close();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A list box's Text is its selected item's text, empty when nothing is selected, which
			// Form1 rejects.
			GameName = CB.Text;
			this.DialogResult = DialogResult.OK;
			GameList=new string[CB.Items.Count];
			for(int i=0;i<=CB.Items.Count-1;i++) GameList[i] = CB.Items[i].ToString();
			this.Close();
			
		
		}

		private void button2_Click(object sender, System.EventArgs e)
		{

		}
	}
}
