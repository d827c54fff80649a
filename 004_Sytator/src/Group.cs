/*
 * Holds one named group: a name trimmed on assignment, a list of comment strings, and key/value
 * pairs whose keys match ignoring case under the current culture. The indexer trims each key and
 * returns "" for a blank or absent key, so reads of missing entries never throw. Groups sort by a
 * culture-sensitive comparison of their names.
 */
using System;
using System.Collections.Generic;

namespace Sytator
{
	internal class Group : IComparable<Group>
	{
		#region member

		private string						m_stName = "";			// "[...]" で囲まれた部分
		private List<string>				m_Comments = new List<string>();
		private Dictionary<string, string>	m_KeyValues
			= new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

		#endregion

		public Dictionary<string, string> Pairs
		{
			get { return m_KeyValues; }
		}
		public string Name
		{
			get
			{
				return m_stName;
			}
			set
			{
				m_stName = value.Trim();
			}
		}
		public List<string> Comments
		{
			get { return m_Comments; }
		}
		// パラメータキー部（ "=" の右辺）へのアクセス
		public string this[string stKey]
		{
			get
			{
				string s = stKey.Trim();
				if (s == "")
				{
					return "";
				}

				if (m_KeyValues.ContainsKey(s))
				{	// キーが存在する場合
					return m_KeyValues[s];
				}
				else
				{
					return "";
				}
			}
			set
			{
				// Unlike the getter, a blank key is not rejected here, so assigning this["  "]
				// stores a value under the empty key.
				string s = stKey.Trim();
				if (m_KeyValues.ContainsKey(s))
				{
					m_KeyValues[s] = value;
				}
				else
				{
					m_KeyValues.Add(s, value);
				}
			}
		}

		public int CompareTo(Group g)
		{
			return Name.CompareTo(g.Name);
		}
	}
}
