namespace AlmeRia.StandIn
{
    /// <summary>
    /// Starts the stand-in: StandInServer [port] [data file]; by default port 5789 and the
    /// standin-data.json beside the program.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5789;
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin-data.json");
            using var server = new StandInServer(port, dataFile);
            server.Start();
            Console.WriteLine($"Stand-in of the outside services listening on {server.BaseUrl}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
