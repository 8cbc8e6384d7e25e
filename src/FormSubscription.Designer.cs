namespace Library
{
	partial class FormSubscription
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PanelPush = new System.Windows.Forms.Panel();
			this.PushOK = new System.Windows.Forms.Button();
			this.LabelStatus = new System.Windows.Forms.Label();
			this.LabelOrder = new System.Windows.Forms.Label();
			this.LabelNote = new System.Windows.Forms.Label();
			this.LinkWebsite = new System.Windows.Forms.LinkLabel();
			this.PanelPush.SuspendLayout();
			this.SuspendLayout();
			//
			// PanelPush
			//
			this.PanelPush.Controls.Add(this.PushOK);
			this.PanelPush.Location = new System.Drawing.Point(116, 180);
			this.PanelPush.Name = "PanelPush";
			this.PanelPush.Size = new System.Drawing.Size(80, 28);
			this.PanelPush.TabIndex = 4;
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
			// LabelStatus
			//
			this.LabelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelStatus.Location = new System.Drawing.Point(8, 12);
			this.LabelStatus.Name = "LabelStatus";
			this.LabelStatus.Size = new System.Drawing.Size(300, 56);
			this.LabelStatus.TabIndex = 0;
			this.LabelStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			// LabelOrder
			//
			this.LabelOrder.Location = new System.Drawing.Point(8, 84);
			this.LabelOrder.Name = "LabelOrder";
			this.LabelOrder.Size = new System.Drawing.Size(300, 16);
			this.LabelOrder.TabIndex = 1;
			this.LabelOrder.Text = "Login to the website to order or renew a subscription:";
			this.LabelOrder.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			// LabelNote
			//
			this.LabelNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelNote.Location = new System.Drawing.Point(8, 136);
			this.LabelNote.Name = "LabelNote";
			this.LabelNote.Size = new System.Drawing.Size(300, 32);
			this.LabelNote.TabIndex = 3;
			this.LabelNote.Text = "Please allow 48 hours to process orders.  For expedited assistance call Example Vendor" +
	" at (555) 010-0000";
			this.LabelNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			// LinkWebsite
			//
			this.LinkWebsite.Location = new System.Drawing.Point(8, 104);
			this.LinkWebsite.Name = "LinkWebsite";
			this.LinkWebsite.Size = new System.Drawing.Size(300, 16);
			this.LinkWebsite.TabIndex = 2;
			this.LinkWebsite.TabStop = true;
			this.LinkWebsite.Text = "https://vendor.example/calculators/";
			this.LinkWebsite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.LinkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkWebsite_LinkClicked);
			//
			// FormSubscription
			//
			this.AcceptButton = this.PushOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(314, 211);
			this.ControlBox = false;
			this.Controls.Add(this.LinkWebsite);
			this.Controls.Add(this.LabelNote);
			this.Controls.Add(this.LabelOrder);
			this.Controls.Add(this.LabelStatus);
			this.Controls.Add(this.PanelPush);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSubscription";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Subscription";
			this.Load += new System.EventHandler(this.FormSubscription_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSubscription_FormClosing);
			this.PanelPush.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel PanelPush;
		private System.Windows.Forms.Button PushOK;
		private System.Windows.Forms.Label LabelStatus;
		private System.Windows.Forms.Label LabelOrder;
		private System.Windows.Forms.Label LabelNote;
		private System.Windows.Forms.LinkLabel LinkWebsite;
	}
}
