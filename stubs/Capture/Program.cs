// Stand-in for the capture tool's automation console: takes --host H --nopopups --script FILE and
// prints what each frame_capture line of the script would capture, up to exit. It renders nothing.
using System;
using System.IO;

namespace CaptureStandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            string host = args[Array.IndexOf(args, "--host") + 1];
            foreach (string line in File.ReadAllLines(args[Array.IndexOf(args, "--script") + 1]))
            {
                string[] words = line.Split(' ');
                if (words[0] == "exit")
                    break;
                if (words[0] == "frame_capture")
                    Console.WriteLine("Capture: {0} at {1} on {2}", words[1], words[2].Replace("#RESOLUTION=", ""), host);
            }
        }
    }
}
