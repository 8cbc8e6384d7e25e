/*
 * Tests the login dialog flow against the service and its database. Each test seeds user rows with
 * Sql, drives LogIn with scripted answers from the inherited helpers, then checks the dialogs
 * shown, in order, in Seen. A refused or failed login returns null; a successful one returns the
 * session packet.
 */
using System;
using System.Linq;
using LibPacket;
using Xunit;

namespace Tests
{
	public class LoginTests : Dialogs
	{
		/// <summary>
		/// Stores a ServiceList of "CALC=" plus the date i_days from today for ann, so 400 gives a
		/// date more than a year ahead.
		/// </summary>
		private void Subscribe(int i_days)
		{
			Sql("UPDATE UserProfile SET ServiceList = @p0 WHERE LoginName = @p1", "CALC=" + DateTime.Today.AddDays(i_days).ToString("yyyy-MM-dd"), "ann");
		}

		[Fact]
		public void GoodLoginReturnsTheSession()
		{
			Subscribe(400);
			Packet p = LogIn(null, Enter("ann", "ann-pass"));
			Assert.Equal(new[] { "FormLoginUser" }, Seen);
			// Keys are sorted and joined as key=value pairs, so packet key order doesn't affect
			// the comparison.
			Assert.Equal("AgentAddress=1 Main St;AgentAgency=Main Office;AgentCity=Springfield;AgentEMail=main@office.example;" +
				"AgentNameFirst=Ann;AgentNameLast=Agent;AgentNameMiddle=B;AgentPhone=555-0100;AgentStateCode=IL;" +
				"AgentStateName=Illinois;AgentZip=62701;IsRoot=False;ServiceList=CALC=" + DateTime.Today.AddDays(400).ToString("yyyy-MM-dd"),
				string.Join(";", p.Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + p[k])));
		}

		/// <summary>
		/// The case-changed password is expected to be refused, so password matching is
		/// case-sensitive.
		/// </summary>
		[Theory]
		[InlineData("ann", "wrong", "The login name or password is not valid.")]
		[InlineData("ann", "ANN-PASS", "The login name or password is not valid.")]
		[InlineData("nobody", "wrong", "The login name or password is not valid.")]
		[InlineData("carl", "carl-pass", "This login is disabled.")]
		[InlineData("dora", "dora-pass", "This login is disabled.")]
		[InlineData("", "wrong", "Enter the login name.")]
		[InlineData("ann", "", "Enter the password.")]
		public void RefusedLoginShowsWhyAndTheDialogComesBack(string t_name, string t_password, string t_message)
		{
			// The form comes back after each refusal: Ok dismisses the message and Cancel closes
			// the second form.
			Assert.Null(LogIn(null, Enter(t_name, t_password), Ok, Cancel));
			Assert.Equal(new[] { "FormLoginUser", t_message, "FormLoginUser" }, Seen);
		}

		[Theory]
		[InlineData("ann", 0, "You have no subscription to this program.")]
		[InlineData("bob", 0, "Your subscription has expired.")]
		[InlineData("ann", 10, "Your subscription expires in 10 days.")]
		public void SubscriptionCheckShowsItsStatus(string t_name, int i_days, string t_status)
		{
			// With zero days the seeded ServiceList decides the status.
			if (i_days > 0) Subscribe(i_days);
			Packet p = LogIn(null, Enter(t_name, t_name + "-pass"), Ok);
			Assert.Equal(new[] { "FormLoginUser", t_status }, Seen);
			// Only a future subscription yields a packet.
			Assert.Equal(i_days > 0, p != null);
		}

		[Fact]
		public void RootUserSkipsTheChecks()
		{
			// IsDisabled is 1, yet the login succeeds, so the disabled and subscription checks
			// don't apply to this user.
			Sql("INSERT INTO UserProfile (MyGuid, Node, LoginName, LoginPass, IsDisabled) VALUES (@p0, @p1, @p2, @p3, @p4)", "root", "Root", "root", "root-pass", 1);
			Packet p = LogIn(null, Enter("root", "root-pass"));
			Assert.True(p.GetBoolean("IsRoot"));
			Assert.Equal(new[] { "FormLoginUser" }, Seen);
		}

		[Fact]
		public void StoppedServiceShowsConnectError()
		{
			Service.Stop();
			Assert.Null(LogIn(null, Enter("ann", "ann-pass"), Ok));
			Assert.Equal(new[] { "FormLoginUser", "Could not connect to the server." }, Seen);
		}
	}
}
