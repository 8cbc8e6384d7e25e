/*
 * Checks that the login dialog's template element holds its own texts and those of the forms it
 * opens. It also checks that edited texts reach the dialog and its message box, and that position
 * and name saved in init files come back on the next login.
 */
using System.Drawing;
using System.Xml;
using Library;
using Xunit;

namespace Tests
{
	public class LanguageTests : Dialogs
	{
		/// <summary>
		/// The element constructor of FormLoginUser writes the whole tree under Language, with the
		/// sub-forms nested in LangDocument.
		/// </summary>
		private static XmlElement Template()
		{
			XmlDocument o_xd = new XmlDocument();
			o_xd.LoadXml("<Language />");
			new FormLoginUser(o_xd.DocumentElement);
			return o_xd.DocumentElement;
		}

		[Fact]
		public void TemplateHoldsTheLoginDialogAndItsSubForms()
		{
			XmlElement e = Template();
			Assert.Equal("Name", e.SelectSingleNode("FormLoginUser/LabelName/@Text").Value);
			Assert.Equal("Error", e.SelectSingleNode("FormLoginUser/TableMess/StringTable/ErrHeading/@Text").Value);
			Assert.Equal("OK", e.SelectSingleNode("FormLoginUser/LangDocument/FormMessageBox/PanelPush/PushOK/@Text").Value);
			Assert.Equal("Enter the e-mail address.", e.SelectSingleNode("FormLoginUser/LangDocument/FormLoginHelp/TableMess/StringTable/ErrEMail/@Text").Value);
			Assert.Equal("Subscription", e.SelectSingleNode("FormLoginUser/LangDocument/FormSubscription/@Text").Value);
		}

		[Fact]
		public void ChangedTextsShowInTheDialogAndItsMessageBox()
		{
			XmlElement e = Template();
			e.SelectSingleNode("FormLoginUser/LabelName/@Text").Value = "Nom";
			e.SelectSingleNode("FormLoginUser/TableMess/StringTable/ErrLoginName/@Text").Value = "Entrez le nom.";
			e.SelectSingleNode("FormLoginUser/LangDocument/FormMessageBox/PanelPush/PushOK/@Text").Value = "D'accord";
			// An empty name gives the edited ErrLoginName message, and its accept button, PushOK,
			// shows the edited text; Seen then gets the login dialog again, which is cancelled.
			LogIn(e, f => { Seen.Add(f.Controls["LabelName"].Text); Enter("", "x")(f); },
				f => { Seen.Add(f.AcceptButton.ToString()); Ok(f); }, Cancel);
			Assert.Equal(new[] { "FormLoginUser", "Nom", "Entrez le nom.", "System.Windows.Forms.Button, Text: D'accord", "FormLoginUser" }, Seen);
		}

		[Fact]
		public void DialogsComeBackWhereTheyWereAndScaled()
		{
			// first login, scaled, moved
			Scale = 2;
			// At scale 2, a client size of 532 by 318 means 266 by 159 unscaled, and the label
			// font of 16.5 points is 8.25 doubled.
			LogIn(null, f => { Seen.Add(f.ClientSize + " " + f.Controls["LabelName"].Font.Size); f.Location = new Point(120, 80); Enter("ann", "ann-pass")(f); }, Ok);
			Assert.Equal(new[] { "FormLoginUser", "{Width=532, Height=318} 16.5", "You have no subscription to this program." }, Seen);

			// next login: the saved name and position, focus on the password
			Seen.Clear();
			LogIn(null, f => { Seen.Add(((FormLoginUser)f).LoginName + " " + f.Location + " " + f.ActiveControl.Name); Cancel(f); });
			Assert.Equal(new[] { "FormLoginUser", "ann {X=120,Y=80} TextPassword" }, Seen);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Init.Folder, "FormSubscription.Init")));
		}
	}
}
