// Stand-in for SimpleJSON's JSONClass: a JSON object, keys kept in the order they were added.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly List<string> m_keys = new List<string>();
		private readonly Dictionary<string, JSONNode> m_items = new Dictionary<string, JSONNode>();

		public void Add(string aKey, JSONNode aItem)
		{
			if (!m_items.ContainsKey(aKey))
				m_keys.Add(aKey);
			m_items[aKey] = aItem;
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				// A missing key gives a plain empty node here; SimpleJSON gives a lazy node that
				// adds the key when assigned.
				return m_items.TryGetValue(aKey, out node) && node != null ? node : new JSONNode();
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < m_keys.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				JSONNode item = m_items[m_keys[i]];
				sb.Append(Quote(m_keys[i])).Append(':').Append(item == null ? "null" : item.ToString());
			}
			return sb.Append('}').ToString();
		}
	}
}
