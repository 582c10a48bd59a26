// Stand-in for SimpleJSON's JSONArray: a JSON array, so that JSON.Parse reads any JSON text.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_list = new List<JSONNode>();

		public void Add(JSONNode aItem)
		{
			m_list.Add(aItem);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < m_list.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(m_list[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}
}
