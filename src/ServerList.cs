/*
 * Serializable wrapper around a list of Server entries that starts out empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ServerList
{
    public List<Server> List = new List<Server>();
}
