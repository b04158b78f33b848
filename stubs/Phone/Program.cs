// Stand-in for the phone: starts the portal stand-in on this machine (on port 5080 or the port
// given), or uses the portal whose address is given, then the app on the text screen. Each line
// typed is a command (or the answer to an alert); the screen follows it.
using System;
using System.Globalization;
using CaltaVan.Phone;
using CaltaVan.Portal;

bool portGiven = int.TryParse(args.Length > 0 ? args[0] : "5080", NumberStyles.Integer, CultureInfo.InvariantCulture, out int port);
PortalServer portal = portGiven ? PortalServer.Start(port) : null;
Phone phone = new Phone(portGiven ? portal.Url : args[0]);
Console.Write(phone.Screen);
Console.Write("> ");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.Write(phone.Do(line));
    Console.Write("> ");
}
portal?.Stop();
