/*
 * Shows a login dialog that collects a name and password, restores the last name from an init file
 * on load, and on OK keeps the dialog open until both fields are non-empty, then saves the name.
 * Only the second constructor creates the init file, sizer and web-service settings that Load,
 * FormClosing and the help link rely on. The help link asks for an address, looks the user up
 * through DatabaseService, then asks a Broadcast service to mail the login details back. Messages
 * come from TableMess and are shown through MyMessageBox with the shared font scale and language
 * document.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using System.Security.Cryptography;
using System.Text;
using LibProxy;
using LibMyMessage;
using DataNetUtil;
using LibDatabase;
using LibInit;
using LibLanguage;

namespace Library
{
	/// <summary>
	/// login form
	/// </summary>
	public class FormLoginUser : System.Windows.Forms.Form
	{

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel PanelPush;
		private System.Windows.Forms.Button PushCancel;
		private System.Windows.Forms.Button PushOK;
		private System.Windows.Forms.Label LabelName;
		private System.Windows.Forms.TextBox TextName;
		private System.Windows.Forms.TextBox TextPassword;
		private System.Windows.Forms.Label LabelPassword;
		private System.Windows.Forms.LinkLabel LinkLoginHelp;
		private CtrlLangDocument LangDocument;
		public CtrlStringTable TableMess;
		private System.Windows.Forms.Label LabelHeading;

		// init file

		private string IName;
		public InitFile Init;

		// sizer

		private Sizer TheSizer;
		/// <summary>
		/// Font scale used by the sizer and passed to every message box and child dialog this form
		/// opens.
		/// </summary>
		private float f_scale;

		// external proxy

		private ProxySetup p_setup;

		// web service

		private string my_url;
		/// <summary>
		/// my_url, my_timeout, my_gate, my_key and my_database go to DatabaseService in FindEMail.
		/// SendEMail uses my_url and my_timeout for the manager and writes my_gate into the
		/// payload. my_key is only appended when hashing and is never placed in the payload.
		/// </summary>
		private int my_timeout;
		private string my_gate;
		private string my_key;
		private string my_database;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLoginUser));
			this.PanelPush = new System.Windows.Forms.Panel();
			this.PushCancel = new System.Windows.Forms.Button();
			this.PushOK = new System.Windows.Forms.Button();
			this.LabelName = new System.Windows.Forms.Label();
			this.TextName = new System.Windows.Forms.TextBox();
			this.TextPassword = new System.Windows.Forms.TextBox();
			this.LabelPassword = new System.Windows.Forms.Label();
			this.LinkLoginHelp = new System.Windows.Forms.LinkLabel();
			this.TableMess = new Library.CtrlStringTable();
			this.LangDocument = new Library.CtrlLangDocument();
			this.LabelHeading = new System.Windows.Forms.Label();
			this.PanelPush.SuspendLayout();
			this.SuspendLayout();
			//
			// PanelPush
			//
			this.PanelPush.Controls.Add(this.PushCancel);
			this.PanelPush.Controls.Add(this.PushOK);
			this.PanelPush.Location = new System.Drawing.Point(52, 128);
			this.PanelPush.Name = "PanelPush";
			this.PanelPush.Size = new System.Drawing.Size(160, 28);
			this.PanelPush.TabIndex = 6;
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
			// LabelName
			//
			this.LabelName.Location = new System.Drawing.Point(8, 48);
			this.LabelName.Name = "LabelName";
			this.LabelName.Size = new System.Drawing.Size(100, 16);
			this.LabelName.TabIndex = 1;
			this.LabelName.Text = "Name";
			//
			// TextName
			//
			this.TextName.Location = new System.Drawing.Point(112, 44);
			this.TextName.Name = "TextName";
			this.TextName.Size = new System.Drawing.Size(148, 20);
			this.TextName.TabIndex = 2;
			//
			// TextPassword
			//
			this.TextPassword.Location = new System.Drawing.Point(112, 68);
			this.TextPassword.Name = "TextPassword";
			this.TextPassword.PasswordChar = '*';
			this.TextPassword.Size = new System.Drawing.Size(148, 20);
			this.TextPassword.TabIndex = 4;
			//
			// LabelPassword
			//
			this.LabelPassword.Location = new System.Drawing.Point(8, 72);
			this.LabelPassword.Name = "LabelPassword";
			this.LabelPassword.Size = new System.Drawing.Size(100, 16);
			this.LabelPassword.TabIndex = 3;
			this.LabelPassword.Text = "Password";
			//
			// LinkLoginHelp
			//
			this.LinkLoginHelp.Location = new System.Drawing.Point(8, 104);
			this.LinkLoginHelp.Name = "LinkLoginHelp";
			this.LinkLoginHelp.Size = new System.Drawing.Size(252, 16);
			this.LinkLoginHelp.TabIndex = 5;
			this.LinkLoginHelp.TabStop = true;
			this.LinkLoginHelp.Text = "I forgot my login information";
			this.LinkLoginHelp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.LinkLoginHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLoginHelp_LinkClicked);
			//
			// TableMess
			//
			this.TableMess.Location = new System.Drawing.Point(212, 124);
			this.TableMess.Name = "TableMess";
			this.TableMess.Size = new System.Drawing.Size(52, 16);
			this.TableMess.TabIndex = 7;
			this.TableMess.Table = new Library.StringTable(resources.GetString("TableMess.Table"));
			this.TableMess.TabStop = false;
			this.TableMess.Visible = false;
			//
			// LangDocument
			//
			this.LangDocument.Location = new System.Drawing.Point(212, 140);
			this.LangDocument.Name = "LangDocument";
			this.LangDocument.Size = new System.Drawing.Size(52, 16);
			this.LangDocument.TabIndex = 8;
			this.LangDocument.TabStop = false;
			this.LangDocument.Visible = false;
			//
			// LabelHeading
			//
			this.LabelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelHeading.Location = new System.Drawing.Point(8, 0);
			this.LabelHeading.Name = "LabelHeading";
			this.LabelHeading.Size = new System.Drawing.Size(252, 36);
			this.LabelHeading.TabIndex = 0;
			this.LabelHeading.Text = "Login";
			this.LabelHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			// FormLoginUser
			//
			this.AcceptButton = this.PushOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.PushCancel;
			this.ClientSize = new System.Drawing.Size(266, 159);
			this.ControlBox = false;
			this.Controls.Add(this.LabelHeading);
			this.Controls.Add(this.TableMess);
			this.Controls.Add(this.LangDocument);
			this.Controls.Add(this.LinkLoginHelp);
			this.Controls.Add(this.TextPassword);
			this.Controls.Add(this.LabelPassword);
			this.Controls.Add(this.TextName);
			this.Controls.Add(this.LabelName);
			this.Controls.Add(this.PanelPush);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLoginUser";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Login";
			this.Load += new System.EventHandler(this.FormLoginUser_Load);
			this.Shown += new System.EventHandler(this.FormLoginUser_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLoginUser_FormClosing);
			this.PanelPush.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Builds the form only to push its control text into the language element e. Init,
		/// TheSizer and the service settings stay unset here.
		/// </summary>
		public FormLoginUser(System.Xml.XmlElement e)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// flip
			LangDocument.Add(new Type[] { typeof(FormMessageBox), typeof(FormLoginHelp), typeof(FormSubscription) });

			// select language
			LangManager.PushControl(e, this);

		}


		/// <summary>
		/// Creates the working dialog. It stores the scale, proxy and service settings used later
		/// by the lookup and mail calls, and names the init file whose saved state Load restores.
		/// </summary>
		public FormLoginUser(float font_scale, ProxySetup proxy_setup, 
			string the_url, int the_timeout, string the_gate, string the_key, string the_database)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// flip
			LangDocument.Add(new Type[] { typeof(FormMessageBox), typeof(FormLoginHelp), typeof(FormSubscription) });

			// init file
			IName = "FormLoginUser.Init";
			Init = new InitFile();

			// sizer
			TheSizer = new Sizer(this);
			f_scale = font_scale;

			// external proxy
			p_setup = proxy_setup;

			// web service
			my_url = the_url;
			my_timeout = the_timeout;
			my_gate = the_gate;
			my_key = the_key;
			my_database = the_database;

			// password character
			TextPassword.PasswordChar = '\u25CF';

		}

		/// <summary>
		/// Check name for method
		/// </summary>
		public string LoginName
		{
			// Both accessors trim, so a name of only spaces reads as empty and fails the check in
			// FormClosing. A null value given to the setter throws.
			get
			{
				// trim for safety
				return TextName.Text.Trim();
			}
			set
			{
				// trim for safety
				TextName.Text = value.Trim();
			}
		}

		/// <summary>
		/// Check password for method
		/// </summary>
		public string LoginPassword
		{
			// Trimming also drops spaces at either end of the typed password, so " pw " is
			// returned as "pw".
			get
			{
				// trim for safety
				return TextPassword.Text.Trim();
			}
			set
			{
				// trim for safety
				TextPassword.Text = value.Trim();
			}
		}

		/// <summary>
		///  MessageBox
		/// </summary>
		public DialogResult MessageBoxShow(Form parent_form, string t_body, string t_head, 
			MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MyMessageBox.Show(parent_form, t_body, t_head, buttons, icon, 
				f_scale, LangDocument.Document.DocumentElement);
		}



		/// <summary>
		/// Subscription status form
		/// </summary>
		public void SubscriptionStatus(Form parent_form, InitFile parent_init, 
			string t_body, string t_head)
		{
			// create and init form
			FormSubscription form = new FormSubscription(f_scale);
			// Text and Status are assigned after the language pull, so the caller's heading and
			// status are the values shown.
			LangManager.PullControl(LangDocument.Document.DocumentElement, form);
			form.Text = t_head;
			form.Status = t_body;

			// link for location
			form.Init.Parent = parent_init;

			// show
			form.ShowDialog(parent_form);
			// ShowDialog does not dispose the form, so it is released here once the modal loop
			// returns.
			form.Dispose();

		}




		private void FormLoginUser_Load(object sender, System.EventArgs e)
		{
			// establish size
			TheSizer.Update(f_scale);

			// adjust size
			TheSizer.FormSize(f_scale);

			// read initialize file and set up controls
			Init.FileLoad(IName);
			// Restores the name saved by FormClosing after a valid OK. The stored value passes
			// through the LoginName setter, which trims it.
			Init.FormLoad(this);

			// last user
			LoginName = Init.GetString("LoginName");

		}

		/// <summary>
		/// Shown runs after Load has restored the name, so a returning user starts in the password
		/// box.
		/// </summary>
		private void FormLoginUser_Shown(object sender, System.EventArgs e)
		{

			// set focus if login name exists
			if (LoginName.Length > 0)
				TextPassword.Focus();

		}

		private void FormLoginUser_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{

			// Validation only runs for OK, and Cancel closes without checks. An empty name shows
			// ErrLoginName and stops there, so the password is not checked. Setting e.Cancel keeps
			// the dialog open with focus on the failing box.
			if (DialogResult == DialogResult.OK)
			{

				// check login name
				string t_name = LoginName;
				if (t_name.Length == 0)
				{
					// present error
					TextName.Focus();
					string t_head = TableMess.Table["ErrHeading"];
					string t_body = TableMess.Table["ErrLoginName"];
					MyMessageBox.Show(this, t_body, t_head, 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
						f_scale, LangDocument.Document.DocumentElement);
					// cancel close
					e.Cancel = true;
				}
				else
				{
					// check login password
					string t_password = LoginPassword;
					if (t_password.Length == 0)
					{

						// present error
						TextPassword.Focus();
						string t_head = TableMess.Table["ErrHeading"];
						string t_body = TableMess.Table["ErrLoginPassword"];
						MyMessageBox.Show(this, t_body, t_head, 
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
							f_scale, LangDocument.Document.DocumentElement);
						// cancel close
						e.Cancel = true;
					}
					else
					{

						// save user name
						Init["LoginName"] = LoginName;

					}
				}

			}

			// Form state and the init file are written whenever closing goes ahead, including
			// after Cancel. The LoginName entry only changes after a valid OK.
			if (!e.Cancel)
			{
				Init.FormSave(this);
				Init.FileSave(IName);
			}

		}

		/// <summary>
		/// The help dialog is shown again only when FindEMail found no match, since it has already
		/// shown the not-found message and returned empty. A found user, a failed mail or any
		/// exception ends the loop after one attempt, and SendEMail's result is not used.
		/// </summary>
		private void LinkLoginHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// create and init form
			FormLoginHelp form = new FormLoginHelp(f_scale);
			LangManager.PullControl(LangDocument.Document.DocumentElement, form);

			// link for location
			form.Init.Parent = Init;

			// loop and send email
			while (form.ShowDialog(this) == DialogResult.OK)
			{

				// look up login name
				string t_email = form.EMailAddress;
				try
				{

					// find email
					string t_user = FindEMail(t_email);
					if (t_user.Length > 0)
					{
						// send email
						SendEMail(t_user);
					}
					else
					{
						// try again
						continue;
					}

				}
				catch
				{

					// error occured
					string t_head = TableMess.Table["ErrHeading"];
					// Any exception from the lookup, the mail request or reply parsing lands here
					// and is reported as ErrConnect.
					string t_body = TableMess.Table["ErrConnect"];
					MyMessageBox.Show(this, t_body, t_head, 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
						f_scale, LangDocument.Document.DocumentElement);

				}
				break;

			}
			form.Dispose();

		}

		private string FindEMail(string email)
		{

			string t_user = string.Empty;

			// remote call
			DatabaseService t_connect = new DatabaseService(p_setup, my_url, my_timeout, my_gate, my_key, my_database);

			// field
			string t_table = "UserProfile";
			string t_guid = "MyGuid";
			string[] p_field = new string [] { "Node", "LoginName", "LoginPass", "PersonalEMail" };
			string t_where = "IsDeleted = 0 AND PersonalEMail = '" + SQLEscape.Out(email) + "'";
			string t_sort = "Node";

			// call web server
			ArrayList v_row = t_connect.DataList(this, 
				null, string.Empty, t_table, t_guid, p_field, t_where, t_sort);

			if (v_row.Count == 0)
			{
				// not found
				string t_head = TableMess.Table["ErrHeading"];
				string t_body = TableMess.Table["ErrAddressNotFound"];
				MyMessageBox.Show(this, t_body, t_head, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
					f_scale, LangDocument.Document.DocumentElement);
			}
			else
			{
				// build user string
				t_user = (string)v_row[0];
			}
			return t_user;
		}

		private bool SendEMail(string user)
		{

			// return
			bool b_ret = false;

			// split user data
			string[] p_user = user.Split(new char [] { '\t' } );

			// The row is split on tabs and parts 1 to 4 are read. A row with fewer than five parts
			// throws, and the caller then shows ErrConnect.
			string t_user_name = p_user[1];
			string t_login_name = p_user[2];
			string t_login_password = p_user[3];
			string t_personal_email = p_user[4];

			// build email
			string t_from = "tech.support@vendor.example";
			string t_to = t_personal_email;
			string t_cc = string.Empty;
			string t_subject = "Login Information - " + t_user_name;
			string t_body = string.Empty;
			t_body += "<p>Login Information</p>";
			t_body += "<br/>\r\n";
			t_body += "<table border=\"0\" cellpadding=\"4\" cellspacing=\"4\">";
			// HtmlEncode makes markup characters in the name, login or password display as text in
			// the HTML body.
			t_body += "<tr><td><b>User Name</b></td><td>" + System.Net.WebUtility.HtmlEncode(t_user_name) + "</td></tr>\r\n";
			t_body += "<tr><td><b>Login Name</b></td><td>" + System.Net.WebUtility.HtmlEncode(t_login_name) + "</td></tr>\r\n";
			t_body += "<tr><td><b>Login Password</b></td><td>" + System.Net.WebUtility.HtmlEncode(t_login_password) + "</td></tr>\r\n";
			t_body += "</table>";

			// manager
			ManagerObj t_mgr = p_setup.GetManager();
			// The manager comes from the proxy setup and is pointed at the same URL and timeout as
			// the database lookup.
			t_mgr.Parent = this;
			t_mgr.Url = my_url;
			t_mgr.Timeout = my_timeout;

			// send request
			XmlDocument o_xd = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// reply.
			o_xd.XmlResolver = null;
			string t_service = "Broadcast";
			string t_command = "MailBack";

			// data
			string t_data = string.Empty +
				"<Data>\r\n" +
				"	<Gate Data=\"" + my_gate + "\" />\r\n" +
				"	<Service Data=\"" + t_service + "\" />\r\n" +
				"	<Command Data=\"" + t_command + "\" />\r\n" +
				"	<Parameter>\r\n" +
				"		<AddressFrom Data=\"" + MyXMLEscape.Out(t_from) + "\" />\r\n" +
				"		<AddressTo Data=\"" + MyXMLEscape.Out(t_to) + "\" />\r\n" +
				"		<AddressCC Data=\"" + MyXMLEscape.Out(t_cc) + "\" />\r\n" +
				"		<Subject Data=\"" + MyXMLEscape.Out(t_subject) + "\" />\r\n" +
				"		<Body>\r\n" +
				Convert.ToBase64String((new UTF8Encoding()).GetBytes(t_body)) +
				"		</Body>\r\n" +
				"	</Parameter>\r\n" +
				"</Data>\r\n";

			// remove whitespace
			t_data = t_data.Replace("\r\n", string.Empty);
			// Removing CR LF and tabs strips the template's layout before hashing, so the hash
			// covers exactly the string sent. The Base64 body contains none of these characters,
			// so nothing is lost from it. t_code is the Base64 MD5 of this string followed by
			// my_key.
			t_data = t_data.Replace("\t", string.Empty);

			// encode
			string t_code = Convert.ToBase64String(new MD5CryptoServiceProvider().ComputeHash((new UTF8Encoding()).GetBytes(t_data + my_key)));

			// web request
			o_xd.LoadXml(t_mgr.Service(t_data, t_code));
			// Any Error element under Data in the reply counts as failure. Otherwise the mail is
			// reported as sent and true is returned.
			if (o_xd["Data"]["Error"] != null)
			{
				// error
				string t_head = TableMess.Table["ErrHeading"];
				string t_mess = TableMess.Table["ErrEMailFail"];
				MyMessageBox.Show(this, t_mess, t_head, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
					f_scale, LangDocument.Document.DocumentElement);
			}
			else
			{
				// message box
				string t_head = TableMess.Table["EMailHeading"];
				string t_mess = TableMess.Table["EMailSent"];
				MyMessageBox.Show(this, t_mess, t_head, 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 
					f_scale, LangDocument.Document.DocumentElement);

				// success
				b_ret = true;

			}
			return b_ret;

		}



	}
}
