/*
 * A dialog that asks for an e-mail address and will not close with OK while the trimmed address is
 * empty. The font-scale constructor creates the INI store, sizer and scale that Load and
 * FormClosing use. Load restores the saved form state from the INI file. Closing saves it back
 * unless the close was cancelled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Library;
using LibMyMessage;
using LibInit;
using LibLanguage;

namespace Library
{
	//============================================================
	//============================================================
	public class FormLoginHelp : System.Windows.Forms.Form
	{
		private string IName;							// Name for INI file
		public InitFile Init;							// INI file of this panel

		private Sizer TheSizer;							// Handles screen size
        private float f_scale;                          // Font scale

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox TextEMail;
		private System.Windows.Forms.Label LabelEMail;
		private CtrlStringTable TableMess;
		private CtrlLangDocument LangDocument;
		private System.Windows.Forms.Panel PanelPush;
		private System.Windows.Forms.Button PushCancel;
		private System.Windows.Forms.Button PushOK;
		private System.Windows.Forms.Label LabelNote;

		/// <summary>
		/// Registers FormMessageBox with the language document, then pushes the language data in
		/// the given element onto this form's controls.
		/// </summary>
		public FormLoginHelp(System.Xml.XmlElement e)
		{
			InitializeComponent();
			//--------------------
			LangDocument.Add(new System.Type[]{typeof(FormMessageBox)});
			//--------------------
			LangManager.PushControl(e,this);
		}
		/// <summary>
		/// Sets up IName, Init, TheSizer and f_scale, which the Load and FormClosing handlers read.
		/// </summary>
		public FormLoginHelp(float font_scale)
		{
			InitializeComponent();
			//--------------------
			LangDocument.Add(new System.Type[]{typeof(FormMessageBox)});
			//--------------------
			IName = "FormLoginHelp.Init";
			//--------------------
			Init = new InitFile();
			TheSizer = new Sizer(this);
            f_scale = font_scale;
		}

		//===============================================================				
		//===============================================================				
        // Input/output
		//===============================================================
		public string EMailAddress
		{
			get
			{
				// Because of the trim, input of only spaces reads as an empty string, which
				// FormClosing rejects.
				return TextEMail.Text.Trim();
			}
			set
			{
				TextEMail.Text = value.Trim();
			}
		}
		
		//===============================================================				
		//===============================================================				
		// Form events
		//===============================================================
		private void FormLoginHelp_Load(object sender, System.EventArgs e)
		{
			TheSizer.Update(f_scale);
			TheSizer.FormSize(f_scale);
			// FileLoad must run before FormLoad so the form is restored from the file just read.
			Init.FileLoad(IName);
			Init.FormLoad(this);
		}
		//--------------------------------------------------------------
		// Form Closing
		//--------------------------------------------------------------
		private void FormLoginHelp_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            //+++++++++++++++++
            if (DialogResult == DialogResult.OK)
            {
                string EMail = this.EMailAddress;
                // For example, "  " trims to "", so the field gets focus, the localized error from
                // TableMess is shown and the close is cancelled, keeping the dialog open.
                if (EMail.Length == 0)
                {
                    this.TextEMail.Focus();
                    string Heading = TableMess.Table["ErrHeading"];
                    string Message = TableMess.Table["ErrEMail"];
                    MyMessageBox.Show(this, Message, Heading,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, f_scale, LangDocument.Document.DocumentElement);
                    e.Cancel = true;
                }
            }
            //+++++++++++++++++
			if(!e.Cancel)
			{
				// FormSave copies the form state into Init before FileSave writes it under IName.
				Init.FormSave(this);
				Init.FileSave(IName);
			}
		}

		//===============================================================				
		//===============================================================				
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

		#region Windows Form Designer generated code
		/// <summary>
		/// TableMess is hidden and supplies the ErrHeading and ErrEMail texts. PushOK and
		/// PushCancel set DialogResult, which closes the form and decides whether FormClosing
		/// checks the address.
		/// </summary>
		private void InitializeComponent()
		{
            this.TextEMail = new System.Windows.Forms.TextBox();
            this.LabelEMail = new System.Windows.Forms.Label();
            this.TableMess = new Library.CtrlStringTable();
            this.LangDocument = new Library.CtrlLangDocument();
            this.PanelPush = new System.Windows.Forms.Panel();
            this.PushCancel = new System.Windows.Forms.Button();
            this.PushOK = new System.Windows.Forms.Button();
            this.LabelNote = new System.Windows.Forms.Label();
            this.PanelPush.SuspendLayout();
            this.SuspendLayout();
            // 
            // TextEMail
            // 
            this.TextEMail.Location = new System.Drawing.Point(76, 56);
            this.TextEMail.Name = "TextEMail";
            this.TextEMail.Size = new System.Drawing.Size(212, 20);
            this.TextEMail.TabIndex = 2;
            // 
            // LabelEMail
            // 
            this.LabelEMail.Location = new System.Drawing.Point(8, 60);
            this.LabelEMail.Name = "LabelEMail";
            this.LabelEMail.Size = new System.Drawing.Size(64, 16);
            this.LabelEMail.TabIndex = 1;
            this.LabelEMail.Text = "E-Mail";
            // 
            // TableMess
            // 
            this.TableMess.Location = new System.Drawing.Point(236, 80);
            this.TableMess.Name = "TableMess";
            this.TableMess.Size = new System.Drawing.Size(52, 16);
            this.TableMess.TabIndex = 4;
            this.TableMess.Table = new Library.StringTable("<StringTable><ErrEMail Text=\"Enter the e-mail address.\" /><ErrHeading Text=\"Error" +
                    "\" /></StringTable>");
            this.TableMess.TabStop = false;
            this.TableMess.Visible = false;
            // 
            // LangDocument
            // 
            this.LangDocument.Location = new System.Drawing.Point(236, 96);
            this.LangDocument.Name = "LangDocument";
            this.LangDocument.Size = new System.Drawing.Size(52, 16);
            this.LangDocument.TabIndex = 5;
            this.LangDocument.TabStop = false;
            this.LangDocument.Visible = false;
            // 
            // PanelPush
            // 
            this.PanelPush.Controls.Add(this.PushCancel);
            this.PanelPush.Controls.Add(this.PushOK);
            this.PanelPush.Location = new System.Drawing.Point(68, 84);
            this.PanelPush.Name = "PanelPush";
            this.PanelPush.Size = new System.Drawing.Size(160, 28);
            this.PanelPush.TabIndex = 3;
            // 
            // PushCancel
            // 
            this.PushCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PushCancel.Location = new System.Drawing.Point(84, 4);
            this.PushCancel.Name = "PushCancel";
            this.PushCancel.Size = new System.Drawing.Size(75, 23);
            this.PushCancel.TabIndex = 1;
            this.PushCancel.Text = "Cancel";
            // 
            // PushOK
            // 
            this.PushOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PushOK.Location = new System.Drawing.Point(4, 4);
            this.PushOK.Name = "PushOK";
            this.PushOK.Size = new System.Drawing.Size(75, 23);
            this.PushOK.TabIndex = 0;
            this.PushOK.Text = "OK";
            // 
            // LabelNote
            // 
            this.LabelNote.Location = new System.Drawing.Point(8, 12);
            this.LabelNote.Name = "LabelNote";
            this.LabelNote.Size = new System.Drawing.Size(280, 32);
            this.LabelNote.TabIndex = 0;
            this.LabelNote.Text = "Enter your personal e-mail address and the system will send an e-mail with your l" +
                "ogin information";
            this.LabelNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FormLoginHelp
            // 
            this.AcceptButton = this.PushOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.PushCancel;
            this.ClientSize = new System.Drawing.Size(294, 115);
            this.ControlBox = false;
            this.Controls.Add(this.LabelNote);
            this.Controls.Add(this.TableMess);
            this.Controls.Add(this.LangDocument);
            this.Controls.Add(this.PanelPush);
            this.Controls.Add(this.TextEMail);
            this.Controls.Add(this.LabelEMail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLoginHelp";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Login Informaiton";
            this.Load += new System.EventHandler(this.FormLoginHelp_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLoginHelp_FormClosing);
            this.PanelPush.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
