using System;
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	/// <summary>
	/// strings by key, from "&lt;StringTable&gt;&lt;Key Text="..." /&gt;...&lt;/StringTable&gt;"
	/// </summary>
	public class StringTable
	{
		public XmlDocument Document = new XmlDocument();

		public StringTable(string t_xml)
		{
			Document.LoadXml(t_xml);
		}

		public string this[string t_key]
		{
			get { return Document.DocumentElement[t_key].GetAttribute("Text"); }
		}
	}

	/// <summary>
	/// hidden control that holds a form's string table
	/// </summary>
	public class CtrlStringTable : Control
	{
		public StringTable Table;
	}

	/// <summary>
	/// hidden control that holds the language elements of the forms that a form opens
	/// </summary>
	public class CtrlLangDocument : Control
	{
		public XmlDocument Document = new XmlDocument();

		public CtrlLangDocument()
		{
			Document.LoadXml("<LangDocument />");
		}

		public void Add(Type[] v_type)
		{
			// each form's XmlElement constructor writes its element into the document
			foreach (Type t in v_type)
				((Form)Activator.CreateInstance(t, new object[] { Document.DocumentElement })).Dispose();
		}
	}
}

namespace LibLanguage
{
	/// <summary>
	/// a control's texts as an element named after it, its child controls' elements within
	/// </summary>
	public class LangManager
	{
		public static void PushControl(XmlElement e, Control c)
		{
			// element of the control
			XmlElement x = (XmlElement)e.AppendChild(e.OwnerDocument.CreateElement(c.Name));
			if (c is Library.CtrlStringTable)
				x.InnerXml = ((Library.CtrlStringTable)c).Table.Document.DocumentElement.OuterXml;
			else if (c is Library.CtrlLangDocument)
				x.InnerXml = ((Library.CtrlLangDocument)c).Document.DocumentElement.InnerXml;
			else if (c.Text.Length > 0)
				x.SetAttribute("Text", c.Text);

			// child controls
			foreach (Control child in c.Controls)
				PushControl(x, child);
		}

		public static void PullControl(XmlElement e, Control c)
		{
			// element of the control, if any
			XmlElement x = e[c.Name];
			if (x == null) return;
			if (c is Library.CtrlStringTable)
				((Library.CtrlStringTable)c).Table = new Library.StringTable(x.InnerXml);
			else if (c is Library.CtrlLangDocument)
				((Library.CtrlLangDocument)c).Document.LoadXml(x.OuterXml);
			else if (x.HasAttribute("Text"))
				c.Text = x.GetAttribute("Text");

			// child controls
			foreach (Control child in c.Controls)
				PullControl(x, child);
		}
	}
}
