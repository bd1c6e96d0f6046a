// Stand-in for the RateBox rating prompt (PaperPlaneTools): Show prints the prompt to stdout; no store
// page opens.
using System;

namespace PaperPlaneTools
{
    public sealed class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public void Show(string title, string message, string rateButton, string cancelButton, string postponeButton)
        {
            Console.WriteLine("rate prompt: " + title + " | " + message + " | [" + rateButton + "] [" + cancelButton + "]");
        }
    }
}
