namespace Valbetra.Dornezo.Configurator.Models
{
    using Valbetra.Dornezo.Rtdb;

    /// <summary>
    /// Представляет интерфейс обработчика строковых данных представленных в RTDB как массив символов.
    /// </summary>
    public class StringRtdbDataHandler : RtdbDataHandler
    {
        /// <summary>
        /// Хранит ссылки на объект хранения идентификаторов данных однй непрерывной последовательности переменных RTDB.
        /// </summary>
        private readonly UIntRtdbRow[] rawChars;

        /// <summary>
        /// Буфер для хранения единого потока данных.
        /// </summary>
        private readonly uint[] buffer;

        /// <summary>
        /// Хранит строку представленную массивом символов.
        /// </summary>
        private string val;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StringRtdbDataHandler" />.
        /// </summary>
        /// <param name="rawChars">Переменные RTDB представляющие информационный поток о состоянии системы.</param>
        public StringRtdbDataHandler(params UIntRtdbRow[] rawChars)
            : base(rawChars)
        {
            // The rows are kept in the given order; index i of the buffer always mirrors row i,
            // and the buffer length is fixed here.
            this.rawChars = rawChars;
            this.buffer = new uint[rawChars.Length];
        }
        
        /// <summary>
        /// Значение представляемой переменной RTDB.
        /// </summary>
        public string Value
        {
            get { return this.val; }
        }

        /// <summary>
        /// Обработчик события изменения данных поступающих в RTDB.
        /// </summary>
        /// <param name="sender">Ссылка на объект отправитель.</param>
        protected override void OnChanged(IRtdbRow sender)
        {
            // A change of any single row rereads all rows, so the string is always rebuilt from
            // one snapshot of the whole sequence.
            int idx;
            for (idx = 0; idx < this.buffer.Length; idx++)
            {
                this.buffer[idx] = this.rawChars[idx].Data;
            }

            // The value is stored before the base notification so handlers reading Value see the
            // new string; it stays null until the first change.
            this.val = RtdbDataConverter.ToUtf8String(this.buffer);

            base.OnChanged(sender);
        }

        /// <summary>
        /// Получает значение данных.
        /// </summary>
        /// <returns>Текущая строка.</returns>
        protected override object GetValue()
        {
            return this.val;
        }
    }
}
