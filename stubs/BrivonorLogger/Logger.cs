// Stand-in for the Brivonor Logger package, which no registry serves: only the members this
// library calls, writing warnings to standard error.

namespace BrivonorLogger
{
    public class Logger
    {
        public void Warning(string message) => Console.Error.WriteLine($"warning: {message}");
    }
}
