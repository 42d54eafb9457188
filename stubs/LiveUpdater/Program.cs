// Stand-in for the maker's updater LiveUpdater.exe, which the source does not hold: LogII starts it with one argument,
// "k=v&k=v&..." in the machine's code page as Base64, and UPDATEWITHOUTCHECK after it when LogII has found the new
// version itself. It prints the pairs and the other arguments it got, and updates nothing.
using System;
using System.Text;

static class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("LiveUpdater started with:");
        foreach (string pair in Encoding.Default.GetString(Convert.FromBase64String(args[0])).Split('&'))
        {
            Console.WriteLine("  " + pair);
        }
        for (int i = 1; i < args.Length; i++)
        {
            Console.WriteLine("  " + args[i]);
        }
    }
}
