/*
 * Serializable record of one server's address, port, resource and package locations, and version
 * numbers.
 */
using System;

[Serializable]
public class Server
{
    public string IPAddress;
    public int Port;
    public string ResoucresAddress;
    public string PackageAddress;
    public int[] Version = new int[4];
}
