// Stands in for NGUI's EventDelegate: a call to a named method of a MonoBehaviour (found by
// reflection, with parameters read when it runs) or to a plain System.Action.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>One argument: `field` (a field or property) read from `obj` when the call runs,
	/// or else the value set on the parameter itself.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType;
		object mValue;

		public object value
		{
			get
			{
				// `this.field`: a bare `field` here would mean the property's backing field.
				object v = mValue;
				if (obj != null && !string.IsNullOrEmpty(this.field))
				{
					Type type = obj.GetType();
					PropertyInfo property = type.GetProperty(this.field, Members);
					if (property != null)
					{
						v = property.GetValue(obj);
					}
					else
					{
						FieldInfo info = type.GetField(this.field, Members);
						v = info != null ? info.GetValue(obj) : null;
					}
				}
				if (v != null && expectedType != null && !expectedType.IsInstanceOfType(v) && v is IConvertible)
				{
					v = Convert.ChangeType(v, expectedType);
				}
				return v;
			}
			set { mValue = value; }
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters = new Parameter[0];

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		MethodInfo method = FindMethod();
		ParameterInfo[] infos = method != null ? method.GetParameters() : new ParameterInfo[0];
		mParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			mParameters[i] = new Parameter();
			mParameters[i].expectedType = infos[i].ParameterType;
		}
	}

	public Parameter[] parameters
	{
		get { return mParameters; }
	}

	/// <summary>Makes the call; false when there is nothing to call (no method, or its target
	/// has been destroyed).</summary>
	public bool Execute()
	{
		MethodInfo method = mTarget != null ? FindMethod() : null;
		if (method == null)
		{
			return false;
		}
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++)
		{
			args[i] = mParameters[i] != null ? mParameters[i].value : null;
		}
		method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
			{
				list[i].Execute();
			}
		}
	}

	/// <summary>Adds the delegate unless the list already holds one making the same call.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null)
		{
			return;
		}
		foreach (EventDelegate other in list)
		{
			if (other != null && other.SameCall(ev))
			{
				return;
			}
		}
		list.Add(ev);
	}

	bool SameCall(EventDelegate other)
	{
		return mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	// The method named mMethodName on the target's class or a base class, public or private.
	MethodInfo FindMethod()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return null;
		}
		for (Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(Members | BindingFlags.DeclaredOnly))
			{
				if (method.Name == mMethodName)
				{
					return method;
				}
			}
		}
		return null;
	}
}
