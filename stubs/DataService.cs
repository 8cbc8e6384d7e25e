// Stand-in for the vendor's web data service, which can't be had here. It answers, over HTTP on
// 127.0.0.1, the signed requests of DatabaseService (Database/DataList, Database/DataChainList) from an
// in-memory SQLite database made from data.sql, and the login dialog's Broadcast/MailBack by writing
// the mail into the outbox folder (System.Net.Mail's pickup directory) in place of sending it.
// Every refusal or failure answers <Error>.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;

namespace Stubs
{
	public class DataService
	{
		public SqliteConnection Connection;

		private HttpListener my_listener = new HttpListener();
		private string my_gate;
		private string my_key;
		private string my_database;
		private string my_outbox;

		public static void Main()
		{
			// settings
			NameValueCollection p_set = ConfigurationManager.AppSettings;
			DataService svc = new DataService(int.Parse(p_set["Port"]), p_set["Gate"], p_set["Key"], p_set["Database"], p_set["Outbox"]);
			Console.WriteLine("data service on port " + p_set["Port"] + ", outbox " + svc.my_outbox);
			svc.Run();
		}

		public DataService(int i_port, string t_gate, string t_key, string t_database, string t_outbox)
		{
			my_gate = t_gate;
			my_key = t_key;
			my_database = t_database;
			my_outbox = Path.GetFullPath(t_outbox);
			Directory.CreateDirectory(my_outbox);

			// database from the schema and data file
			Connection = new SqliteConnection("Data Source=:memory:");
			Connection.Open();
			SqliteCommand cmd = Connection.CreateCommand();
			cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql"));
			cmd.ExecuteNonQuery();

			// listen
			my_listener.Prefixes.Add("http://127.0.0.1:" + i_port + "/");
			my_listener.Start();
		}

		public void Stop()
		{
			my_listener.Close();
		}

		public void Run()
		{
			while (true)
			{
				// next request, until stopped
				HttpListenerContext o_ctx;
				try { o_ctx = my_listener.GetContext(); }
				catch { return; }

				// answer
				string t_answer;
				try
				{
					string t_data = new StreamReader(o_ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					t_answer = Answer(t_data, o_ctx.Request.Headers["Code"]);
				}
				catch (Exception ex)
				{
					t_answer = "<Error>" + SecurityElement.Escape(ex.Message) + "</Error>";
				}
				byte[] p_answer = Encoding.UTF8.GetBytes("<Data>" + t_answer + "</Data>");
				o_ctx.Response.ContentType = "text/xml; charset=utf-8";
				o_ctx.Response.OutputStream.Write(p_answer, 0, p_answer.Length);
				o_ctx.Response.Close();
			}
		}

		private string Answer(string t_data, string t_code)
		{
			// signature and gate
			string t_sign = Convert.ToBase64String(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(t_data + my_key)));
			if (t_code != t_sign) throw new Exception("Bad signature");
			XmlDocument o_xd = new XmlDocument();
			o_xd.XmlResolver = null;
			o_xd.LoadXml(t_data);
			XmlElement o_data = o_xd.DocumentElement;
			if (Value(o_data, "Gate") != my_gate) throw new Exception("Bad gate");

			// command
			XmlElement o_param = o_data["Parameter"];
			string t_command = Value(o_data, "Service") + "/" + Value(o_data, "Command");
			if (t_command == "Broadcast/MailBack") return MailBack(o_param);
			if (Value(o_param, "Database") != my_database) throw new Exception("Unknown database");
			if (t_command == "Database/DataList") return DataList(o_param);
			if (t_command == "Database/DataChainList") return DataChainList(o_param);
			throw new Exception("Unknown command " + t_command);
		}

		private static string Value(XmlElement e, string t_name)
		{
			return e[t_name].GetAttribute("Data");
		}

		private static string Fields(XmlElement o_param)
		{
			ArrayList v_field = new ArrayList();
			foreach (XmlElement o_field in o_param.SelectNodes("Field"))
				v_field.Add(o_field.GetAttribute("Data"));
			return string.Join(", ", (string[])v_field.ToArray(typeof(string)));
		}

		private static string Row(ArrayList v_value, IDataRecord r, int i_from)
		{
			// values joined with tabs
			for (int i = i_from; i < r.FieldCount; i++)
				v_value.Add(r[i].ToString());
			return "<Row>" + SecurityElement.Escape(string.Join("\t", (string[])v_value.ToArray(typeof(string)))) + "</Row>";
		}

		private string DataList(XmlElement o_param)
		{
			// guid and fields of each row
			SqliteCommand cmd = Connection.CreateCommand();
			cmd.CommandText = "SELECT " + Value(o_param, "Guid") + ", " + Fields(o_param) + " FROM " + Value(o_param, "Table") +
				" WHERE " + Value(o_param, "Where") + " ORDER BY " + Value(o_param, "Sort");
			string t_rows = string.Empty;
			using (SqliteDataReader r = cmd.ExecuteReader())
				while (r.Read()) t_rows += Row(new ArrayList(), r, 0);
			return t_rows;
		}

		private string DataChainList(XmlElement o_param)
		{
			// table, guid and fields of each record from the start up to the top
			string t_table = Value(o_param, "Table");
			string t_guid = Value(o_param, "Guid");
			string t_rows = string.Empty;
			while (t_guid.Length > 0)
			{
				SqliteCommand cmd = Connection.CreateCommand();
				cmd.CommandText = "SELECT ParentTable, ParentGuid, " + Fields(o_param) + " FROM " + t_table + " WHERE MyGuid = @guid";
				cmd.Parameters.AddWithValue("@guid", t_guid);
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					if (!r.Read()) break;
					t_rows += Row(new ArrayList { t_table, t_guid }, r, 2);
					t_table = r.GetString(0);
					t_guid = r.GetString(1);
				}
			}
			return t_rows;
		}

		private string MailBack(XmlElement o_param)
		{
			// the mail, written to the outbox in place of being sent
			MailMessage o_mail = new MailMessage(Value(o_param, "AddressFrom"), Value(o_param, "AddressTo"));
			if (Value(o_param, "AddressCC").Length > 0) o_mail.CC.Add(Value(o_param, "AddressCC"));
			o_mail.Subject = Value(o_param, "Subject");
			o_mail.Body = Encoding.UTF8.GetString(Convert.FromBase64String(o_param["Body"].InnerText));
			o_mail.IsBodyHtml = true;
			SmtpClient o_smtp = new SmtpClient();
			o_smtp.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
			o_smtp.PickupDirectoryLocation = my_outbox;
			o_smtp.Send(o_mail);
			return string.Empty;
		}
	}
}
