using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LibProxy;
using DataNetUtil;
using LibDatabaseBasic;

namespace LibDatabaseBasic
{
	/// <summary>
	/// chain of records from a start record up to the top, each "table\tguid\tfields..."
	/// </summary>
	public class BasicChainList
	{
		public string start_table;
		public string start_guid;
		public string[] field_name;
		public ArrayList link_list = new ArrayList();
	}
}

namespace LibDatabase
{
	/// <summary>
	/// calls of the web data service's Database commands
	/// </summary>
	public class DatabaseService
	{
		private ProxySetup p_setup;

		private string my_url;
		private int my_timeout;
		private string my_gate;
		private string my_key;
		private string my_database;

		public DatabaseService(ProxySetup proxy_setup, string the_url, int the_timeout, string the_gate, string the_key, string the_database)
		{
			p_setup = proxy_setup;

			my_url = the_url;
			my_timeout = the_timeout;
			my_gate = the_gate;
			my_key = the_key;
			my_database = the_database;
		}

		/// <summary>
		/// rows of a table, each the guid followed by the fields, joined with tabs
		/// </summary>
		public ArrayList DataList(Form parent_form, Control o_status, string t_status,
			string t_table, string t_guid, string[] p_field, string t_where, string t_sort)
		{
			string t_parameter = Item("Table", t_table) + Item("Guid", t_guid) + Fields(p_field) +
				Item("Where", t_where) + Item("Sort", t_sort);
			return Request(parent_form, o_status, t_status, "DataList", t_parameter);
		}

		/// <summary>
		/// fill the chain's link list from its start record up to the top
		/// </summary>
		public void DataChainList(Form parent_form, Control o_status, string t_status, BasicChainList chain)
		{
			string t_parameter = Item("Table", chain.start_table) + Item("Guid", chain.start_guid) + Fields(chain.field_name);
			chain.link_list.AddRange(Request(parent_form, o_status, t_status, "DataChainList", t_parameter));
		}

		private static string Item(string t_name, string t_value)
		{
			return "<" + t_name + " Data=\"" + MyXMLEscape.Out(t_value) + "\" />";
		}

		private static string Fields(string[] p_field)
		{
			string t_fields = string.Empty;
			foreach (string t_field in p_field)
				t_fields += Item("Field", t_field);
			return t_fields;
		}

		private ArrayList Request(Form parent_form, Control o_status, string t_status, string t_command, string t_parameter)
		{
			// status while the service works
			if (o_status != null) o_status.Text = t_status;

			// manager
			ManagerObj t_mgr = p_setup.GetManager();
			t_mgr.Parent = parent_form;
			t_mgr.Url = my_url;
			t_mgr.Timeout = my_timeout;

			// data, without whitespace
			string t_data = "<Data>" +
				"<Gate Data=\"" + my_gate + "\" />" +
				"<Service Data=\"Database\" />" +
				"<Command Data=\"" + t_command + "\" />" +
				"<Parameter>" + Item("Database", my_database) + t_parameter + "</Parameter>" +
				"</Data>";

			// encode
			string t_code = Convert.ToBase64String(new MD5CryptoServiceProvider().ComputeHash((new UTF8Encoding()).GetBytes(t_data + my_key)));

			// web request; the service's Error throws
			XmlDocument o_xd = new XmlDocument();
			o_xd.XmlResolver = null;
			o_xd.PreserveWhitespace = true;
			o_xd.LoadXml(t_mgr.Service(t_data, t_code));
			if (o_xd["Data"]["Error"] != null)
				throw new Exception(o_xd["Data"]["Error"].InnerText);

			// rows
			ArrayList v_row = new ArrayList();
			foreach (XmlNode o_row in o_xd.SelectNodes("Data/Row"))
				v_row.Add(o_row.InnerText);
			return v_row;
		}
	}

	/// <summary>
	/// a user's subscriptions, written "TAG=yyyy-MM-dd;TAG2=;..." (an empty date never expires)
	/// </summary>
	public class ServiceList
	{
		private ArrayList v_item = new ArrayList();

		public ServiceList(string t_list)
		{
			foreach (string t_entry in t_list.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p_part = t_entry.Split('=');
				ServiceItem si = new ServiceItem();
				si.t_tag = p_part[0];
				if (p_part.Length > 1 && p_part[1].Length > 0)
					si.d_expire = DateTime.ParseExact(p_part[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
				v_item.Add(si);
			}
		}

		public ServiceItem Find(string t_tag)
		{
			foreach (ServiceItem si in v_item)
				if (si.t_tag == t_tag) return si;
			return null;
		}
	}

	/// <summary>
	/// one subscription; d_expire has no ticks when it never expires
	/// </summary>
	public class ServiceItem
	{
		public string t_tag;
		public DateTime d_expire;
	}
}
