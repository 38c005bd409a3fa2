using System;
using System.IO;

/// <summary>
/// dotnet run --project example -- SCRIPT   (a file; "-" or nothing reads standard input)
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader script = args.Length == 0 || args[0] == "-" ? Console.In : File.OpenText(args[0]);
        var runner = new ScriptRunner(Console.Out);
        runner.Start();
        runner.Run(script);
        return 0;
    }
}
