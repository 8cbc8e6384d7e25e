/*
 * Runs the interactive sign-in for a desktop client against a remote database service and turns a
 * matching user profile into a session packet. `LoginUser` repeats a modal login dialog. Each OK
 * looks up the `UserProfile` row by login name, compares the password, and checks the user and
 * every ancestor record for deletion or disabling. For non-root users it also checks the
 * subscription for the requested system. Bad credentials bring the dialog back, while a connection
 * error or a subscription refusal ends the attempt with no session.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using LibPacket;
using LibProxy;
using LibMyMessage;
using LibMyConvert;
using DataNetUtil;
using LibDatabaseBasic;
using LibDatabase;
using LibInit;
using LibLanguage;

namespace Library
{
	public class ServerLogin
	{
		/// <summary>
		/// Connection settings, given once by the constructor and passed unchanged to both the
		/// login dialog and each `DatabaseService` created during a login attempt.
		/// </summary>
		ProxySetup p_setup;

		string my_url;
		int my_timeout;
		string my_gate;
		string my_key;
		string my_database;

		public ServerLogin(ProxySetup proxy_setup, string the_url, int the_timeout, string the_gate, string the_key, string the_database)
		{
			p_setup = proxy_setup;

			my_url = the_url;
			my_timeout = the_timeout;
			my_gate = the_gate;
			my_key = the_key;
			my_database = the_database;
		}
		public Packet LoginUser(Form parent_form, InitFile parent_init, float font_scale, XmlElement e, string system_tag, string system_name)
		{
			Packet session = null;

			// One dialog is reused for every retry, so a failed attempt reopens the same form, and
			// it is disposed only after the loop ends.
			FormLoginUser dlg = new FormLoginUser(font_scale, p_setup, my_url, my_timeout, my_gate, my_key, my_database);
			if (e != null) LangManager.PullControl(e, dlg);
			dlg.Text = system_name;
			dlg.Init.Parent = parent_init;

			while (true)
			{
				DialogResult res = dlg.ShowDialog(parent_form);
				// Cancel or close leaves the loop with `session` still null, so the caller gets
				// null.
				if (res != DialogResult.OK)
				{
					break;
				}
				string login_name = dlg.LoginName;
				string login_password = dlg.LoginPassword;
				try
				{
					Packet p = null;

					DatabaseService svc = new DatabaseService(p_setup, my_url, my_timeout, my_gate, my_key, my_database);

					string table = "UserProfile";
					string guid = "MyGuid";
					string where = "LoginName = '" + SQLEscape.Out(login_name)+ "'";
					string sort = "Node";
					// The order of these names fixes the column indexes read below.
					string[] names = new string[] { "ParentTable", "ParentGuid", "Node", "LoginName", "LoginPass", "IsDeleted", "IsDisabled", "NameFirst", "NameMiddle", "NameLast", "OfficeName", "OfficeAddress", "OfficeAddress2", "OfficeCity", "OfficeStateCode", "OfficeStateName", "OfficeCountry", "OfficeZip", "OfficePhone", "OfficeEMail", "ServiceList" };

					// Only the first returned row is used if several profiles share the login
					// name.
					ArrayList list = svc.DataList(parent_form, null, string.Empty, table, guid, names, where, sort);
					if (list.Count == 0)
					{
						string heading = dlg.TableMess.Table["ErrHeading"];
						string mess = dlg.TableMess.Table["ErrInvalidLogin"];
						dlg.MessageBoxShow(parent_form, mess, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						// Each row holds one leading field before the requested columns, so
						// names[k] is at parts[k+1]; for example `LoginPass` is names[4] and is
						// read from parts[5].
						string row = (string)list[0];
						string[] parts = row.Split('\t');
						string obj_table = parts[1];
						string obj_guid = parts[2];
						string db_login_password = parts[5];
						bool is_deleted = (MyConvert.ToInt32(parts[6]) != 0);
						bool is_disabled = (MyConvert.ToInt32(parts[7]) != 0);
						string name_first = parts[8];
						string name_middle = parts[9];
						string name_last = parts[10];
						string office_name = parts[11];
						string office_address = parts[12];
						string office_city = parts[14];
						string office_state_code = parts[15];
						string office_state_name = parts[16];
						string office_zip = parts[18];
						string office_phone = parts[19];
						string office_email = parts[20];
						string service_list = parts[21];

						bool is_root = false;
						// A profile with an empty `ParentGuid` counts as root. Root skips the
						// deleted/disabled checks and the subscription check.
						if (obj_guid.Length == 0) is_root = true;
						// Ordinal comparison makes the password match exact and case-sensitive.
						if (String.Compare(db_login_password, login_password, StringComparison.Ordinal) == 0)
						{
							bool ok = true;

							if (!is_root)
							{
								if (is_deleted || is_disabled)
								{
									ok = false;
								}
								else
								{
									// now verify that the parents are not deleted or disabled
									BasicChainList chain = new BasicChainList();
									chain.start_table = obj_table;
									chain.start_guid = obj_guid;
									chain.field_name = new string[] { "Node", "IsDeleted", "IsDisabled" };
									svc.DataChainList(parent_form, null, string.Empty, chain);
									// Chain records carry two leading fields, so `IsDeleted`
									// (field_name[1]) is at fields[3]. A single deleted or
									// disabled ancestor refuses the login.
									for (int i = 0; i < chain.link_list.Count; i++)
									{
										string record = (string)chain.link_list[i];
										string[] fields = record.Split('\t');
										bool parent_is_deleted = (MyConvert.ToInt32(fields[3]) != 0);
										bool parent_is_disabled = (MyConvert.ToInt32(fields[4]) != 0);
										if (parent_is_deleted || parent_is_disabled) ok = false;
									}

								}
							}
							if (ok)
							{
								p = new Packet();
								p["AgentNameFirst"] = name_first;
								p["AgentNameMiddle"] = name_middle;
								p["AgentNameLast"] = name_last;
								p["AgentAgency"] = office_name;
								p["AgentAddress"] = office_address;
								p["AgentCity"] = office_city;
								p["AgentStateCode"] = office_state_code;
								p["AgentStateName"] = office_state_name;
								p["AgentZip"] = office_zip;
								p["AgentPhone"] = office_phone;
								p["AgentEMail"] = office_email;
								p["ServiceList"] = service_list;
								p["IsRoot"] = is_root;
							}
							else
							{
								string heading = dlg.TableMess.Table["ErrHeading"];
								string mess = dlg.TableMess.Table["ErrLoginDisabled"];
								dlg.MessageBoxShow(parent_form, mess, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
						}
						else
						{
							string heading = dlg.TableMess.Table["ErrHeading"];
							string mess = dlg.TableMess.Table["ErrInvalidLogin"];
							dlg.MessageBoxShow(parent_form, mess, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}

					}
					// A null packet means bad credentials or a disabled account; `continue` shows
					// the dialog again instead of reaching the final break.
					if (p != null)
					{
						bool subscription_invalid = false;
						bool subscription_expired = false;
						int subscription_warn_days = 0;
						// check if there is a subscription for this user
						if ((!p.GetBoolean("IsRoot")) && (system_tag.Length > 0))
						{
							ServiceList sl = new ServiceList(p.GetString("ServiceList"));
							ServiceItem si = sl.Find(system_tag);
							if (si == null)
							{
								subscription_invalid = true;
							}
							else
							{
								// Zero ticks means the subscription has no expiry date.
								if (si.d_expire.Ticks != 0)
								{
									DateTime dt_today = DateTime.Today;
									DateTime dt_max = dt_today.AddMonths(1);
									// Expiry on or before today refuses the login. Expiry within a
									// month only warns, for example today the 10th and expiry on
									// the 25th of the same month gives 15 days.
									if (si.d_expire <= dt_today)
									{
										subscription_expired = true;
									}
									else if (si.d_expire <= dt_max)
									{
										TimeSpan ts = si.d_expire - dt_today;
										subscription_warn_days = ts.Days;
									}
								}
							}
						}
						// An invalid or expired subscription shows the status and leaves `session`
						// null. The loop still ends at the final break, so the user is not asked
						// again.
						if (subscription_invalid)
						{
							string heading = dlg.TableMess.Table["SubInvalid"];
							dlg.SubscriptionStatus(parent_form, parent_init, heading, system_name);
						}
						else if (subscription_expired)
						{
							string heading = dlg.TableMess.Table["SubExpired"];
							dlg.SubscriptionStatus(parent_form, parent_init, heading, system_name);
						}
						else
						{
							if (subscription_warn_days > 0)
							{
								string heading = dlg.TableMess.Table["SubWarn"];
								heading = heading.Replace("$Days", subscription_warn_days.ToString());
								dlg.SubscriptionStatus(parent_form, parent_init, heading, system_name);
							}
							session = p;
						}
					}
					else
					{
						continue;
					}
				}
				catch
				{
					// Any exception during lookup or checks is reported as a connection error and
					// ends the loop with no session.
					string heading = dlg.TableMess.Table["ErrHeading"];
					string mess = dlg.TableMess.Table["ErrConnect"];
					dlg.MessageBoxShow(parent_form, mess, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				break;
			}
			dlg.Dispose();
			return session;
		}

	}
}
