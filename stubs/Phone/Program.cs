// Stand-in for the phone: starts the portal stand-in on this machine, then the app on the text
// screen. Each line typed is a command (or the answer to an alert); the screen follows it.
using System;
using System.Globalization;
using CaltaVan.Phone;
using CaltaVan.Portal;

int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5080;
PortalServer portal = PortalServer.Start(port);
Phone phone = new Phone(portal.Url);
Console.Write(phone.Screen);
Console.Write("> ");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.Write(phone.Do(line));
    Console.Write("> ");
}
portal.Stop();
