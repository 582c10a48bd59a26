// Stand-in for simple's [LocalSerialized]: marks a field of a SerializedMonoBehaviour that is kept
// in the component's local save file.
using System;

namespace simple
{
	[AttributeUsage(AttributeTargets.Field)]
	public class LocalSerialized : Attribute
	{
	}
}
