// Stand-in for the LED light source on its serial line, run under Mono with socat joining its
// standard input and output to a pseudo-terminal. It knows none of the device's commands and holds
// no state: each line it receives (ended by CR or LF; blank lines are skipped) is answered with one
// line, "OK " and the line received, ended by CR.
using System;
using System.IO;
using System.Text;

class Device
{
    static void Main()
    {
        Stream input = Console.OpenStandardInput();
        Stream output = Console.OpenStandardOutput();
        StringBuilder line = new StringBuilder();
        int b;
        while ((b = input.ReadByte()) != -1)
        {
            if (b != '\r' && b != '\n')
            {
                line.Append((char)b);
                continue;
            }
            if (line.Length == 0)
                continue;
            byte[] reply = Encoding.ASCII.GetBytes("OK " + line + "\r");
            output.Write(reply, 0, reply.Length);
            output.Flush();
            line.Clear();
        }
    }
}
