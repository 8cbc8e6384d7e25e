using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using LibInit;
using LibLanguage;

namespace Library
{
	/// <summary>
	/// Summary description for FormSubscription.
	/// </summary>
	public partial class FormSubscription : System.Windows.Forms.Form
	{
		// init file

		private string IName;
		public InitFile Init;

		private Sizer TheSizer;
		private float f_scale;

		/// <summary>
		/// Builds the controls only; Init and TheSizer stay unset in this form.
		/// </summary>
		public FormSubscription(System.Xml.XmlElement e)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// select language
			LangManager.PushControl(e, this);

		}

		public FormSubscription(float font_scale)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// init file
			IName = "FormSubscription.Init";
			Init = new InitFile();

			// sizer
			TheSizer = new Sizer(this);
			f_scale = font_scale;

		}

		/// <summary>
		/// Get and Set Status
		/// </summary>
		public string Status
		{
			get
			{
				return LabelStatus.Text;
			}
			set
			{
				LabelStatus.Text = value;
			}
		}


		private void FormSubscription_Load(object sender, System.EventArgs e)
		{
			// establish size
			TheSizer.Update(f_scale);

			// adjust size
			TheSizer.FormSize(f_scale);

			// read initialize file and set up controls
			Init.FileLoad(IName);
			Init.FormLoad(this);

		}

		private void FormSubscription_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// save controls

			if (!e.Cancel)
			{
				Init.FormSave(this);
				Init.FileSave(IName);
			}

		}

		private void LinkWebsite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The label text goes straight to Process.Start, so it must stay a full URL for the
			// default browser to open.
			System.Diagnostics.Process.Start(LinkWebsite.Text);
		}
	}
}
