/*
 * Passes each argument, parsed by int.Parse, to CutKeyCard.CutKey in turn.
 */
namespace CutKeyCard
{
    static class Program
    {
        static void Main(string[] args)
        {
            foreach (string get_Arg in args) CutKeyCard.CutKey(int.Parse(get_Arg));
        }
    }
}
