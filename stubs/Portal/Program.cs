// Stand-in for the board's portal: starts its web service and the time server on this machine.
using System;
using System.Globalization;
using CaltaVan.Portal;

int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5080;
PortalServer portal = PortalServer.Start(port);
Console.WriteLine("Portal stand-in at " + portal.Url + ", time server on 127.0.0.1:123 (UDP). Ctrl+C stops it.");
portal.WaitForShutdown();
