/*
 * Reads a byte address range of the device's log memory over Modbus and keeps it as an array of
 * 16-bit words. Subclasses fix the range, and SetDevice must supply a transport before
 * ReadDataFromDevice runs. A read maps the range onto files of 9999 registers, fetches each file
 * it touches in 32-register requests with retries, and then cuts the range out. The state field
 * tracks progress, and GetOutBuffer returns the words only after a read or file load has finished.
 * BufferToFile and BufferFromFile save and restore the words as a little-endian binary file.
 */
using Ektos.Communication.Core;
using Ektos.Communication.Modbus.DataTypes;
using Ektos.Communication.Modbus.Messages;
using NLog;
using System;
using System.IO;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{

    abstract class LogReader
    {
        #region Fields

        protected const byte ModbusSlaveAddress = 1;
        /// <summary>
        /// FileSize is in bytes and equals EndRecordNumberInFile times two, so dividing a byte
        /// address by FileSize gives the zero-based file that holds it.
        /// </summary>
        protected const int FileSize = 19998;
        protected const int MemoryEndAddress = 262144;
        protected const int EndRecordNumberInFile = 9999;
        /// <summary>
        /// Registers requested per call. The last request in a file asks only for the remainder: 15
        /// registers, since 9999 = 312 * 32 + 15.
        /// </summary>
        protected const int RecordLength = 32;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly int endAdrs;
        private readonly int startAdrs;
        private int firstFile;
        private Word[] outbuffer;
        private LogReaderState state;
        private ITransport transport;
        /// <summary>
        /// Overwritten at the start of every read from the end address.
        /// </summary>
        private int EndFileNumber = 13;

        #endregion Fields

        #region Constructors

        protected LogReader(int startAddress, int endAddress)
        {
            this.startAdrs = startAddress;
            this.endAdrs = endAddress;
            this.outbuffer = null;
            this.transport = null;
            state = LogReaderState.NotReaded;
        }

        #endregion Constructors

        #region Properties

        internal LogReaderState State
        {
            get
            {
                return state;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns false once any request still fails after its retries, and true otherwise. Only
        /// on true does state become Readed and outbuffer get filled; on false state stays Reading.
        /// </summary>
        public bool ReadDataFromDevice(ProgressMaster pm)
        {
            bool raed = true;
            // transport is null until SetDevice is called, so SetDevice must come first.
            if (!transport.IsConnected)
            {
                transport.Connect();
            }
            state = LogReaderState.Reading;


            // Worked numbers for the alarm range 257536 to 258048: the first file is 257536 /
            // 19998 = 12 and the end file is ceil(258048 / 19998) = 13. So only file index 12 is
            // read, requested as file number 13.
            this.firstFile = this.startAdrs / FileSize;
            this.EndFileNumber = (int)Math.Ceiling((double)this.endAdrs / (double)FileSize);

            // Word count of the range; for the alarm range this is (258048 - 257536 + 1) / 2 =
            // 256.
            this.outbuffer = new Word[(this.endAdrs - this.startAdrs + 1) / 2];
            int countChangedByteFromBuffer = 0;

            // massRead holds every register of every file read, 9999 per file, and the progress
            // maximum uses the same count.
            Word[] massRead = new Word[(this.EndFileNumber - this.firstFile) * EndRecordNumberInFile];
            pm.SetMax((this.EndFileNumber - this.firstFile) * EndRecordNumberInFile);

            int countReadByte = 0;
            for (int i = this.firstFile; i < this.EndFileNumber; i++)
            {
                bool fileFailed = false;
                for (int j = 0; j < EndRecordNumberInFile; j += RecordLength)
                {
                    int errorCount = 0;
                    while (true)
                    {
                        try
                        {
                            // Progress is raised before each attempt and then advanced by 32, so a
                            // retry after an exception is counted again.
                            pm.RaiseProgressChanged(countReadByte);
                            countReadByte += RecordLength;
                            int countRegister = j + RecordLength >= EndRecordNumberInFile ? EndRecordNumberInFile - j : RecordLength;
                            // Asks slave 1 for file number i + 1, starting at record j, for
                            // countRegister registers.
                            Ektos.Communication.Modbus.Messages.X14RtuRequestMessage rtuMessage = new Ektos.Communication.Modbus.Messages.X14RtuRequestMessage(ModbusSlaveAddress, new X14RtuSubRequest[] { new X14RtuSubRequest(new Word(i + 1), new Word(j), new Word(countRegister)) });
                            byte[] received = this.transport.Send(rtuMessage.ToBytes());
                            MessageParseResult result = MessageParser.TryParseToX14RtuResponse(received);
                            // An exception response is resent up to five more times. errorCount is
                            // shared with the catch below, so exception responses and thrown
                            // exceptions draw on one retry budget per request.
                            while (result.IsException && errorCount < 5)
                            {
                                errorCount++;
                                received = this.transport.Send(rtuMessage.ToBytes());
                                result = MessageParser.TryParseToX14RtuResponse(received);
                            }
                            if (!result.IsException)
                            {
                                if (result.IsParseSuccess)
                                {
                                    var response = result.Message as Ektos.Communication.Modbus.Messages.X14RtuResponseMessage;
                                    if (response != null)
                                        foreach (var item in response.SubResponses)
                                        {
                                            try
                                            {
                                                // Received registers are appended at a running
                                                // position, so massRead fills in request order
                                                // across files. A sub-response that does not fit is
                                                // logged and skipped.
                                                Array.Copy(item.RegistersData, 0, massRead, countChangedByteFromBuffer, item.RegistersData.Length);
                                                countChangedByteFromBuffer += item.RegistersData.Length;
                                            }
                                            catch (Exception exept)
                                            {
                                                logger.WarnException("Response x14 not correct!", exept);
                                            }
                                        }
                                }
                            }
                            else
                            {
                                raed = false;
                                // fileFailed stops the rest of this file, but the outer loop still
                                // moves on to the next file.
                                fileFailed = true;
                            }

                            break;
                        }
                        catch (Exception exept)
                        {
                            logger.WarnException("Crash during read! errorCount : " + errorCount + exept.Message, exept);
                            errorCount++;
                            // The fifth thrown exception for one request marks the whole read as
                            // failed.
                            if (errorCount >= 5)
                            {
                                raed = false;
                                fileFailed = true;
                                break;
                            }
                        }
                    }
                    if (fileFailed)
                    {
                        break;
                    }
                }
            }

            if (raed)
            {
                // Cuts the range out of the loaded files. For alarms this copies 256 words
                // starting at word (257536 - 12 * 19998) / 2 = 8780.
                Array.Copy(massRead, (this.startAdrs - this.firstFile * FileSize) / 2, this.outbuffer, 0, this.outbuffer.Length);
                state = LogReaderState.Readed;
            }
            return raed;
        }

        public Word[] GetOutBuffer()
        {
            // Returns null until a read or file load completes, and also after a failed read.
            if (state != LogReaderState.Readed)
            {
                return null;
            }
            return this.outbuffer;
        }

        public void SetDevice(ITransport newTransport)
        {
            if (newTransport == null)
            {
                throw new ArgumentNullException("newTransport");
            }
            this.transport = newTransport;
        }

        /// <summary>
        /// Writes each word as an unsigned 16-bit value in BinaryWriter's little-endian order and
        /// overwrites any existing file; outbuffer must already be filled.
        /// </summary>
        public void BufferToFile(string nameFile)
        {
            using (var file = new BinaryWriter(File.Open(nameFile, FileMode.Create)))
            {
                foreach (var item in outbuffer)
                {
                    file.Write((ushort)item);
                }
            }
        }

        public void BufferFromFile(string nameFile)
        {
            // State is Reading during the load. If opening or reading throws, it stays Reading and
            // GetOutBuffer keeps returning null.
            state = LogReaderState.Reading;
            using (var file = new BinaryReader(File.OpenRead(nameFile)))
            {
                var info = new FileInfo(nameFile);
                // One word is read per two bytes, and an odd trailing byte is left unread. Values
                // are read as little-endian Int16, the reverse of BufferToFile.
                this.outbuffer = new Word[info.Length / 2];
                for (int i = 0; i < outbuffer.Length; i++)
                {
                    var value = new Word(file.ReadInt16());
                    this.outbuffer[i] = value;
                }
             }
            state = LogReaderState.Readed;
        }

        #endregion Methods

    }
}
