using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Library;
using Xunit;

namespace Tests
{
	public class HelpTests : Dialogs
	{
		/// <summary>
		/// LinkClicked is raised from the protected OnLinkClicked, so calling it by reflection acts
		/// as a click on the help link and opens the help dialog from inside this step.
		/// </summary>
		private static void ClickHelp(Form f)
		{
			LinkLabel o_link = (LinkLabel)f.Controls["LinkLoginHelp"];
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(o_link, new object[] { new LinkLabelLinkClickedEventArgs(o_link.Links[0]) });
		}

		private static Action<Form> Address(string t_address)
		{
			return f => { ((FormLoginHelp)f).EMailAddress = t_address; Ok(f); };
		}

		[Theory]
		[InlineData("ann@home.example", "Your login information has been sent to your e-mail address.", 1)]
		[InlineData("bob at home", "The e-mail could not be sent.", 0)]
		public void FoundAddressAsksTheServiceToMail(string t_address, string t_message, int i_mails)
		{
			// The address "bob at home" is one that MailMessage can't parse, so the second case's
			// mail fails at the service and no .eml is written.
			Sql("UPDATE UserProfile SET PersonalEMail = @p0 WHERE LoginName = @p1", "bob at home", "bob");
			LogIn(null, ClickHelp, Address(t_address), Ok, Cancel);
			Assert.Equal(new[] { "FormLoginUser", "FormLoginHelp", t_message, "FormLoginUser" }, Seen);
			string[] p_mail = Directory.GetFiles(Outbox, "*.eml");
			Assert.Equal(i_mails, p_mail.Length);
			if (i_mails > 0)
			{
				string t_mail = File.ReadAllText(p_mail[0]);
				Assert.Contains("To: ann@home.example", t_mail);
				Assert.Contains("Ann Agent", t_mail);
				Assert.Contains("<td>ann</td>", t_mail);
				Assert.Contains("ann-pass", t_mail);
			}
		}

		[Theory]
		[InlineData("nobody@home.example", "No login has this e-mail address.")]
		[InlineData("", "Enter the e-mail address.")]
		public void RefusedAddressShowsWhyAndTheHelpDialogComesBack(string t_address, string t_message)
		{
			// After the refusal message, the help dialog is shown again, so it takes its own
			// Cancel before the login dialog's Cancel.
			LogIn(null, ClickHelp, Address(t_address), Ok, Cancel, Cancel);
			Assert.Equal(new[] { "FormLoginUser", "FormLoginHelp", t_message, "FormLoginHelp", "FormLoginUser" }, Seen);
			Assert.Empty(Directory.GetFiles(Outbox, "*.eml"));
		}
	}
}
