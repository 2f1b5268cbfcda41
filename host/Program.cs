// Starts the app on this machine: prints the current page and runs the commands read on standard input.
using PortalApp.Host;

var host = new AppHost();
Console.Write(host.Start());
for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
{
    Console.Write(host.Run(line));
    if (host.Activity.IsFinishing)
        break;
}
host.Run("quit");
