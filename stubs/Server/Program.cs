// Stand-in for the game server and web API as a program: starts a ServerHost and runs until killed or stdin closes.
using System;

namespace StandIn.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int httpPort = Port(args, "--http-port", "SERVER_HTTP_PORT", 8080);
            int tcpPort = Port(args, "--tcp-port", "SERVER_TCP_PORT", 5055);
            using (ServerHost host = new ServerHost(httpPort, tcpPort))
            {
                host.Start();
                Console.WriteLine("HTTP_PORT=" + host.HttpPort);
                Console.WriteLine("TCP_PORT=" + host.TcpPort);
                while (Console.In.ReadLine() != null)
                {
                }
            }
        }

        static int Port(string[] args, string option, string variable, int fallback)
        {
            int index = Array.IndexOf(args, option);
            if (index >= 0 && index + 1 < args.Length)
            {
                return int.Parse(args[index + 1]);
            }
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
        }
    }
}
