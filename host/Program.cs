// The start: plays Unity's part for the game. Options: --data DIR, --language NAME, --seed N,
// --offline. Commands on standard input, one a line: wait SECONDS, tap PATH, key escape|home,
// focus off|on, screen [PATH], quit. Without input it plays 60 s, prints the screen and exits.
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main(string[] args)
	{
		HostOptions options;
		try
		{
			options = HostOptions.Parse(args);
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: Host [--data DIR] [--language NAME] [--seed N] [--offline]");
			return 2;
		}

		HostSession session = new HostSession();
		session.Start(options);

		string line = Console.In.ReadLine();
		if (line == null)
		{
			session.Wait(60);
			Print(session.Screen());
			return 0;
		}

		while (line != null)
		{
			Print(session.Execute(line));
			if (session.Ended)
				break;
			line = Console.In.ReadLine();
		}
		return 0;
	}

	static void Print(List<string> lines)
	{
		foreach (string l in lines)
			Console.WriteLine(l);
	}
}
