namespace Valbetra.Dornezo.Rtdb.Models
{
    /// <summary>
    /// A parameter's raw value, as read from or written to the board.
    /// </summary>
    public class ParameterRawData
    {
        private readonly ParameterNames name;

        private readonly RawData data;

        public ParameterRawData(ParameterNames name, RawData data)
        {
            this.name = name;
            this.data = data;
        }

        public ParameterNames Name
        {
            get { return name; }
        }

        public RawData Data
        {
            get { return data; }
        }
    }
}
