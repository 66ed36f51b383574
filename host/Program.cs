using System;
using System.IO;
using System.Text;

// The start: dotnet run --project host [-- --data DIR] [--lang ja|en] [--seed N] [--scene NAME], then
// commands on standard input, one a line (see Host.Session).
static class Program
{
    static void Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "save"), lang = "ja", scene = "TitleScene";
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--lang": lang = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--scene": scene = args[i + 1]; break;
            }
        }
        Console.OutputEncoding = Encoding.UTF8;
        using var session = new Host.Session(lang, seed, scene, data, Console.WriteLine);
        string line;
        while (!session.Ended && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line.Trim());
            }
            session.Do(line);
        }
    }
}
