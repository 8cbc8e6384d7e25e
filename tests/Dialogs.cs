// Runs a job of the library against the stand-in data service, and answers its dialogs as a user does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Library;
using LibInit;
using LibMyMessage;
using LibPacket;
using LibProxy;
using Mono.Data.Sqlite;
using Stubs;
using Xunit;

// one job at a time: the dialogs of every thread are in Application.OpenForms
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Dialogs : IDisposable
	{
		public DataService Service;
		public string Outbox = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public InitFile Init = new InitFile();
		public ServerLogin Login;
		public List<string> Seen = new List<string>();
		public float Scale = 1;

		public Dialogs()
		{
			// stand-in service on a free port, init files in a new folder
			TcpListener o_port = new TcpListener(IPAddress.Loopback, 0);
			o_port.Start();
			int i_port = ((IPEndPoint)o_port.LocalEndpoint).Port;
			o_port.Stop();
			Service = new DataService(i_port, "Gate", "Key", "Agents", Outbox);
			new Thread(Service.Run) { IsBackground = true }.Start();
			Init.Folder = Path.Combine(Outbox, "init");
			Login = new ServerLogin(new ProxySetup(), "http://127.0.0.1:" + i_port + "/", 5000, "Gate", "Key", "Agents");
		}

		public void Dispose()
		{
			Service.Stop();
			Directory.Delete(Outbox, true);
		}

		public void Sql(string t_sql, params object[] p_value)
		{
			// the test's own change of the service's data, values as @p0, @p1, ...
			SqliteCommand cmd = Service.Connection.CreateCommand();
			cmd.CommandText = t_sql;
			for (int i = 0; i < p_value.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, p_value[i]);
			cmd.ExecuteNonQuery();
		}

		public Packet LogIn(XmlElement e, params Action<Form>[] steps)
		{
			Packet p = null;
			Answer(() => p = Login.LoginUser(null, Init, Scale, e, "CALC", "Calculator"), steps);
			return p;
		}

		public void Answer(Action job, params Action<Form>[] steps)
		{
			// each dialog shown gets the next step, Cancel when none is left; Seen keeps what it showed
			Queue<Action<Form>> v_step = new Queue<Action<Form>>(steps);
			Form o_last = null;
			System.Windows.Forms.Timer o_timer = new System.Windows.Forms.Timer();
			o_timer.Interval = 50;
			o_timer.Tick += delegate
			{
				// a dialog is answered once each time it is shown
				if (o_last != null && !o_last.Visible) o_last = null;
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible);
				if (f == null || f == o_last) return;
				o_last = f;
				Seen.Add(f is FormMessageBox ? ((FormMessageBox)f).LabelBody.Text : f is FormSubscription ? ((FormSubscription)f).Status : f.Name);
				// the step runs after the tick, so the dialogs it opens get their ticks too
				Action<Form> step = v_step.Count > 0 ? v_step.Dequeue() : Cancel;
				f.BeginInvoke((MethodInvoker)delegate
				{
					try { step(f); }
					catch (Exception ex) { Seen.Add(ex.Message); Cancel(f); }
				});
			};
			o_timer.Start();
			try { job(); }
			finally { o_timer.Dispose(); }
		}

		public static void Ok(Form f) { f.DialogResult = DialogResult.OK; }

		public static void Cancel(Form f) { f.DialogResult = DialogResult.Cancel; }

		public static Action<Form> Enter(string t_name, string t_password)
		{
			return f => { ((FormLoginUser)f).LoginName = t_name; ((FormLoginUser)f).LoginPassword = t_password; Ok(f); };
		}
	}
}
