using System;
using System.Collections;

namespace LibPacket
{
	/// <summary>
	/// session packet: named values
	/// </summary>
	public class Packet : Hashtable
	{
		public string GetString(string t_name)
		{
			// missing value reads as empty
			return Convert.ToString(this[t_name]);
		}

		public bool GetBoolean(string t_name)
		{
			// missing value reads as false
			return Convert.ToBoolean(this[t_name]);
		}
	}
}
