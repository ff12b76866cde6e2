/*
 * Asks an NTP server for the current time over UDP and returns it as a DateTime, using the local
 * UTC clock if any step throws. One 48-byte buffer serves as both the request and the reply.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

public static class NtpClient
{
    public static DateTime GetNetworkUtcTime()
    {
        byte[] ntpData = new byte[48];
        ntpData[0] = 0x1B; // request header

        List<IPAddress> adresses = new List<IPAddress>();

        try
        {
            // The UDP port number assigned to NTP is 123  
            IPAddress[] ntpServerAdress = Dns.GetHostEntry("pool.ntp.org").AddressList;
            adresses.AddRange(ntpServerAdress);
            

            // Only the first resolved address is tried, over an IPv4 datagram socket.
            var ipEndPoint = new IPEndPoint(adresses[0], 123);
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(ipEndPoint);
                // Timeout is in milliseconds, so a reply slower than 3 s throws and the local
                // clock is used.
                socket.ReceiveTimeout = 3000;
                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            // Bytes 40 to 47 hold the transmit timestamp in big-endian order: whole seconds since
            // the NTP epoch, then a 32-bit binary fraction of a second.
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];

            // The fraction is scaled by 1000/2^32, so a fraction of 0x80000000 adds 500 ms.
            var milliseconds = intPart * 1000 + (fractPart * 1000) / 0x100000000L;
            var networkDateTime = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);

            return networkDateTime;
        }
        catch
        {
            
            return DateTime.UtcNow;
        }
    }
}
