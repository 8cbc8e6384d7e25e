/*
 * Shows a modal message box whose button texts come from a language element and whose layout is
 * scaled by a font scale. Show builds the form with the scale constructor and pulls texts from the
 * element. It then sets the head, body, buttons and icon, and Dispose is needed because ShowDialog
 * leaves the form undisposed. The element constructor instead writes the form's texts into an
 * element, as a template.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LibInit;
using LibLanguage;

namespace LibMyMessage
{
	/// <summary>
	/// message box in the caller's language and font scale
	/// </summary>
	public class MyMessageBox
	{
		public static DialogResult Show(Form parent_form, string t_body, string t_head,
			MessageBoxButtons buttons, MessageBoxIcon icon, float font_scale, XmlElement e)
		{
			// create and init form
			FormMessageBox form = new FormMessageBox(font_scale);
			LangManager.PullControl(e, form);
			form.Text = t_head;
			form.LabelBody.Text = t_body;
			form.SetButtons(buttons);

			// icon
			Icon[] p_icon = { null, SystemIcons.Hand, SystemIcons.Question, SystemIcons.Exclamation, SystemIcons.Asterisk };
			// MessageBoxIcon values are multiples of 16, so dividing picks the slot: Exclamation,
			// 48, gives index 3, and None, 0, gives null and no image.
			if (p_icon[(int)icon / 16] != null)
				form.PictureIcon.Image = p_icon[(int)icon / 16].ToBitmap();

			// show
			DialogResult res = form.ShowDialog(parent_form);
			form.Dispose();
			return res;
		}
	}

	/// <summary>
	/// form of the message box, with a button for each answer
	/// </summary>
	public class FormMessageBox : System.Windows.Forms.Form
	{
		public PictureBox PictureIcon = new PictureBox();
		public Label LabelBody = new Label();
		private FlowLayoutPanel PanelPush = new FlowLayoutPanel();

		private Sizer TheSizer;
		private float f_scale;

		// answers of each MessageBoxButtons value
		private static DialogResult[][] p_set = {
			new DialogResult[] { DialogResult.OK },
			new DialogResult[] { DialogResult.OK, DialogResult.Cancel },
			new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
			new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
			new DialogResult[] { DialogResult.Yes, DialogResult.No },
			new DialogResult[] { DialogResult.Retry, DialogResult.Cancel } };

		public FormMessageBox(XmlElement e)
		{
			InitializeComponent();

			// select language
			LangManager.PushControl(e, this);
		}

		public FormMessageBox(float font_scale)
		{
			InitializeComponent();

			// sizer
			TheSizer = new Sizer(this);
			f_scale = font_scale;
		}

		/// <summary>
		/// The flow runs right to left, so the first button added sits rightmost; read left to
		/// right, the visible buttons are OK, Abort, Retry, Ignore, Yes, No, Cancel. Their names,
		/// Push plus the result, such as PushOK, are what SetButtons and language elements look up.
		/// </summary>
		private void InitializeComponent()
		{
			PictureIcon.Name = "PictureIcon";
			PictureIcon.Bounds = new Rectangle(12, 12, 32, 32);
			LabelBody.Name = "LabelBody";
			LabelBody.Bounds = new Rectangle(56, 12, 252, 64);
			PanelPush.Name = "PanelPush";
			PanelPush.Bounds = new Rectangle(8, 84, 304, 30);
			PanelPush.FlowDirection = FlowDirection.RightToLeft;
			foreach (DialogResult t_result in new DialogResult[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes,
				DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort, DialogResult.OK })
			{
				Button o_push = new Button();
				o_push.Name = "Push" + t_result;
				o_push.Text = t_result.ToString();
				o_push.DialogResult = t_result;
				PanelPush.Controls.Add(o_push);
			}
			Controls.AddRange(new Control[] { PictureIcon, LabelBody, PanelPush });
			ClientSize = new Size(320, 120);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "FormMessageBox";
			Load += delegate { TheSizer.Update(f_scale); TheSizer.FormSize(f_scale); };
		}

		public void SetButtons(MessageBoxButtons buttons)
		{
			// only the buttons of the answers, the first one the default
			DialogResult[] p_result = p_set[(int)buttons];
			foreach (Button o_push in PanelPush.Controls)
				o_push.Visible = System.Array.IndexOf(p_result, o_push.DialogResult) >= 0;
			// With YesNo, Enter answers Yes and Escape answers No; with OK alone, both give OK.
			AcceptButton = (Button)PanelPush.Controls["Push" + p_result[0]];
			CancelButton = (Button)PanelPush.Controls["Push" + p_result[p_result.Length - 1]];
		}
	}
}
