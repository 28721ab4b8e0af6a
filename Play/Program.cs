/// <summary>
/// Starts the office scene and plays the lines read from standard input until the game quits or the
/// input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new Host(System.Console.Out);
        host.Start();
        string line;
        while ((line = System.Console.ReadLine()) != null && host.Run(line))
        {
        }
    }
}
