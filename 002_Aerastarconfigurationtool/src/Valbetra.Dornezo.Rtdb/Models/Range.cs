namespace Valbetra.Dornezo.Rtdb.Models
{
    /// <summary>
    /// Limits within which a writable parameter may be edited, as text in invariant culture.
    /// </summary>
    public class Range
    {
        private readonly ParameterNames name;

        public Range(ParameterNames name)
        {
            this.name = name;
        }

        public ParameterNames Name
        {
            get { return name; }
        }

        public string Min { get; set; }

        public string Max { get; set; }
    }
}
