using System.Security;

namespace LibMyConvert
{
	/// <summary>
	/// conversion of service values
	/// </summary>
	public class MyConvert
	{
		public static int ToInt32(string t_value)
		{
			// empty or not a number reads as zero
			int i_value;
			int.TryParse(t_value, out i_value);
			return i_value;
		}
	}
}

namespace DataNetUtil
{
	/// <summary>
	/// quote a value for an SQL string literal
	/// </summary>
	public class SQLEscape
	{
		public static string Out(string t_value)
		{
			return t_value.Replace("'", "''");
		}
	}

	/// <summary>
	/// quote a value for an XML attribute
	/// </summary>
	public class MyXMLEscape
	{
		public static string Out(string t_value)
		{
			return SecurityElement.Escape(t_value);
		}
	}
}
