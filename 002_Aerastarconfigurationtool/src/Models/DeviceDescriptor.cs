/*
 * Two plain data holders: DeviceDescriptor carries freely settable identity and version fields for
 * a connected board, while BoardSystem pairs a numeric id with a name and fixes both at
 * construction.
 */
namespace Valbetra.Dornezo.Configurator.Models
{
	public class DeviceDescriptor
	{
		public string Port
		{
			get;
			set;
		}
		
		public string Serial
		{
			get; 
			set;
		}
		
		public string BoardName
		{
			get;
			set;
		}

		public uint RtdbGenerateVersion
		{
			get;
			set;
		}

		public string FirmwareVersion
		{
			get;
			set;
		}
        public int SystemType
        {
            get;
            set;
        }

        public uint CustomerId
        {
            get;
            set;
        }
	}

    public class BoardSystem
    {
        public BoardSystem(int id, string name)
        {
            BoardId = id;
            BoardName = name;
        }

        /// <summary>
        /// The private setters mean BoardId and BoardName cannot change after the constructor runs.
        /// </summary>
        public int BoardId
        {
            get;
            private set;
        }

        public string BoardName
        {
            get;
            private set;
        }
    }
}
