// The host's entry point: loads "intro", then runs the commands typed (or read from a file).
using System;
using System.IO;

namespace CamaleonteHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Host host = new Host();
			host.Start(null);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string output = host.Run(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
