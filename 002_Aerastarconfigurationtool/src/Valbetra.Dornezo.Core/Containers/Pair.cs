namespace Valbetra.Dornezo.Core.Containers
{
    /// <summary>
    /// Two values kept together.
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
        public TFirst First { get; set; }

        public TSecond Second { get; set; }
    }
}
