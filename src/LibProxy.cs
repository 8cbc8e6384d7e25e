using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace LibProxy
{
	/// <summary>
	/// proxy settings of the host; no proxy unless one is set
	/// </summary>
	public class ProxySetup
	{
		public IWebProxy Proxy;

		public ManagerObj GetManager()
		{
			// manager that goes through this proxy
			ManagerObj t_mgr = new ManagerObj();
			t_mgr.Proxy = Proxy;
			return t_mgr;
		}
	}

	/// <summary>
	/// posts a signed request to the web data service: the data is the body, the code the header "Code"
	/// </summary>
	public class ManagerObj
	{
		public Form Parent;
		public string Url;
		public int Timeout;				// milliseconds
		public IWebProxy Proxy;

		public string Service(string t_data, string t_code)
		{
			// wait cursor on the calling form
			if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
			try
			{
				// post the data
				HttpWebRequest o_req = (HttpWebRequest)WebRequest.Create(Url);
				o_req.Method = "POST";
				o_req.Timeout = Timeout;
				o_req.Proxy = Proxy;
				o_req.ContentType = "text/xml; charset=utf-8";
				o_req.Headers["Code"] = t_code;
				byte[] p_data = Encoding.UTF8.GetBytes(t_data);
				using (Stream o_out = o_req.GetRequestStream())
					o_out.Write(p_data, 0, p_data.Length);

				// read the answer
				using (WebResponse o_res = o_req.GetResponse())
				using (StreamReader o_in = new StreamReader(o_res.GetResponseStream(), Encoding.UTF8))
					return o_in.ReadToEnd();
			}
			finally
			{
				if (Parent != null) Parent.Cursor = Cursors.Default;
			}
		}
	}
}
