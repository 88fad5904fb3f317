using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MulticastTV
{
    /// <summary>
    /// The network cards that are up and have an IPv4 address, read once when created.
    /// </summary>
    class NetworkInterfaces
    {
        public List<NicInfo> Nics = new List<NicInfo>();

        public NetworkInterfaces()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up)
                    continue;
                IPInterfaceProperties properties = nic.GetIPProperties();
                foreach (UnicastIPAddressInformation address in properties.UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        Nics.Add(new NicInfo(nic.Name, address.Address, properties.GetIPv4Properties().Index));
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One card's name, IPv4 address and IPv4 interface index.
    /// </summary>
    class NicInfo
    {
        public NicInfo(string name, IPAddress address, int index)
        {
            Name = name;
            Address = address;
            Index = index;
        }
        public string Name { get; }
        public IPAddress Address { get; }
        public int Index { get; }
    }
}
