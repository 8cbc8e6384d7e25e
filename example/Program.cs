// Example host of the library: logs a user in and prints the session.
//   Example                   log in
//   Example --template FILE   write the dialogs' language element to FILE
//   Example --lang FILE       log in with the dialogs' texts from FILE
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Xml;
using Library;
using LibInit;
using LibPacket;
using LibProxy;

namespace Example
{
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// language element
			XmlDocument o_lang = new XmlDocument();
			o_lang.LoadXml("<Language />");
			if (args.Length == 2 && args[0] == "--template")
			{
				new FormLoginUser(o_lang.DocumentElement);
				o_lang.Save(args[1]);
				return;
			}
			if (args.Length == 2 && args[0] == "--lang") o_lang.Load(args[1]);

			// settings
			NameValueCollection p_set = ConfigurationManager.AppSettings;
			ServerLogin t_login = new ServerLogin(new ProxySetup(), p_set["Url"], int.Parse(p_set["Timeout"]), p_set["Gate"], p_set["Key"], p_set["Database"]);
			InitFile t_init = new InitFile();
			t_init.Folder = p_set["InitFolder"];

			// log in
			Packet p = t_login.LoginUser(null, t_init, float.Parse(p_set["FontScale"], CultureInfo.InvariantCulture),
				o_lang.DocumentElement, p_set["SystemTag"], p_set["SystemName"]);
			if (p == null)
			{
				Console.WriteLine("no session");
				return;
			}
			foreach (DictionaryEntry o_entry in p)
				Console.WriteLine(o_entry.Key + ": " + o_entry.Value);
		}
	}
}
