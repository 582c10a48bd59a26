// The host's start options: where the save lives, the device language, the random seed and
// whether the device is offline.
using System;
using UnityEngine;

public class HostOptions
{
	/// <summary>Application.persistentDataPath.</summary>
	public string DataDir = "./save";

	/// <summary>Application.systemLanguage.</summary>
	public SystemLanguage Language = SystemLanguage.English;

	/// <summary>Random.InitState; null leaves the engine's random as it is.</summary>
	public int? Seed;

	/// <summary>Application.internetReachability is NotReachable.</summary>
	public bool Offline;

	/// <summary>Reads --data DIR, --language NAME, --seed N and --offline.</summary>
	public static HostOptions Parse(string[] args)
	{
		HostOptions options = new HostOptions();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--data":
				options.DataDir = Value(args, ++i);
				break;
			case "--language":
				options.Language = Enum.Parse<SystemLanguage>(Value(args, ++i), true);
				break;
			case "--seed":
				options.Seed = int.Parse(Value(args, ++i));
				break;
			case "--offline":
				options.Offline = true;
				break;
			default:
				throw new ArgumentException("unknown option " + args[i]);
			}
		}
		return options;
	}

	static string Value(string[] args, int i)
	{
		if (i >= args.Length)
			throw new ArgumentException(args[i - 1] + " needs a value");
		return args[i];
	}
}
