// Stand-in for SimpleJSON's JSONNode (the small JSON tree library): the base node. A key that is
// not there gives an empty node, whose Value is "", AsInt 0 and AsBool false.
namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			get { return new JSONNode(); }
		}

		public virtual string Value
		{
			get { return ""; }
		}

		public int AsInt
		{
			get
			{
				int result;
				return int.TryParse(Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0;
			}
		}

		public bool AsBool
		{
			get
			{
				bool result;
				return bool.TryParse(Value, out result) && result;
			}
		}

		public override string ToString()
		{
			return "null";
		}

		internal static string Quote(string s)
		{
			return "\"" + System.Text.Json.JsonEncodedText.Encode(s, System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping) + "\"";
		}
	}
}
