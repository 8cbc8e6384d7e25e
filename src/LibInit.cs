using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LibInit
{
	/// <summary>
	/// init file of a form: "key=value" lines in Folder; with no Folder, in its Parent's, else in the working folder
	/// </summary>
	public class InitFile
	{
		public InitFile Parent;
		public string Folder;

		private Hashtable my_value = new Hashtable();

		public string this[string t_key]
		{
			get { return GetString(t_key); }
			set { my_value[t_key] = value; }
		}

		public string GetString(string t_key)
		{
			// missing value reads as empty
			return (string)my_value[t_key] ?? string.Empty;
		}

		private string FilePath(string t_name)
		{
			// link for location: the first folder up the parents
			InitFile o_init = this;
			while (o_init.Folder == null && o_init.Parent != null)
				o_init = o_init.Parent;
			return Path.Combine(o_init.Folder ?? string.Empty, t_name);
		}

		public void FileLoad(string t_name)
		{
			my_value.Clear();
			string t_path = FilePath(t_name);
			if (!File.Exists(t_path)) return;
			foreach (string t_line in File.ReadAllLines(t_path))
			{
				int i_pos = t_line.IndexOf('=');
				if (i_pos > 0) my_value[t_line.Substring(0, i_pos)] = t_line.Substring(i_pos + 1);
			}
		}

		public void FileSave(string t_name)
		{
			string t_path = FilePath(t_name);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(t_path)));
			ArrayList v_line = new ArrayList();
			foreach (DictionaryEntry o_entry in my_value)
				v_line.Add(o_entry.Key + "=" + o_entry.Value);
			File.WriteAllLines(t_path, (string[])v_line.ToArray(typeof(string)));
		}

		public void FormLoad(Form form)
		{
			// saved position and size
			string t_bounds = GetString("FormBounds");
			if (t_bounds.Length > 0)
				form.Bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(t_bounds);
		}

		public void FormSave(Form form)
		{
			my_value["FormBounds"] = new RectangleConverter().ConvertToInvariantString(form.Bounds);
		}
	}

	/// <summary>
	/// scales a form's controls, their fonts and the form by a font scale, from the sizes it had when made
	/// </summary>
	public class Sizer
	{
		private Form my_form;
		private Size my_client;
		private Hashtable my_bounds = new Hashtable();
		private Hashtable my_font = new Hashtable();

		public Sizer(Form form)
		{
			my_form = form;
			my_client = form.ClientSize;
			Record(form.Controls);
		}

		private void Record(Control.ControlCollection v_control)
		{
			foreach (Control c in v_control)
			{
				my_bounds[c] = c.Bounds;
				my_font[c] = c.Font;
				Record(c.Controls);
			}
		}

		public void Update(float f_scale)
		{
			// controls and fonts
			foreach (Control c in my_bounds.Keys)
			{
				Rectangle r = (Rectangle)my_bounds[c];
				Font f = (Font)my_font[c];
				c.Bounds = new Rectangle((int)(r.X * f_scale), (int)(r.Y * f_scale), (int)(r.Width * f_scale), (int)(r.Height * f_scale));
				c.Font = new Font(f.FontFamily, f.Size * f_scale, f.Style, f.Unit);
			}
		}

		public void FormSize(float f_scale)
		{
			my_form.ClientSize = new Size((int)(my_client.Width * f_scale), (int)(my_client.Height * f_scale));
		}
	}
}
