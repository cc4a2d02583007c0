using System;

namespace Host
{
    /// <summary>
    /// Plays the program's scenes from typed actions, one a line, on the engine stand-in.
    /// `dotnet run --project host [-- --web | -- --import FILE]`.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Session session = new Session(args, Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                session.Execute(line);
            }
        }
    }
}
