// Stand-in for SimpleJSON's JSONData: a JSON value (string, number or bool) kept as its text.
namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private readonly string m_data;
		private readonly bool m_quoted;

		public JSONData(string aData)
		{
			m_data = aData ?? "";
			m_quoted = true;
		}

		public JSONData(int aData)
		{
			m_data = aData.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public JSONData(bool aData)
		{
			m_data = aData ? "true" : "false";
		}

		// Numbers and literals read by JSON.Parse: written back without quotes.
		internal JSONData(string aData, bool aQuoted)
		{
			m_data = aData;
			m_quoted = aQuoted;
		}

		public override string Value
		{
			get { return m_data; }
		}

		public override string ToString()
		{
			return m_quoted ? Quote(m_data) : m_data;
		}
	}
}
