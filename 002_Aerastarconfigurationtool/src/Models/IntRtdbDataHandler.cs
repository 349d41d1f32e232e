namespace Valbetra.Dornezo.Configurator.Models
{
    using Valbetra.Dornezo.Rtdb;

    /// <summary>
    /// Представляет интерфейс обработчика целочисленных данных RTDB.
    /// </summary>
    public class IntRtdbDataHandler : RtdbDataHandler
    {
        /// <summary>
        /// Хранит целочисленное значение переменной RTDB.
        /// </summary>
        private int val;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="IntRtdbDataHandler" />.
        /// </summary>
        /// <param name="row">Переменная RTDB с целочисленным значением.</param>
        public IntRtdbDataHandler(IntRtdbRow row)
            : base(new[] { row })
        {
        }
        
        /// <summary>
        /// Значение представляемой переменной RTDB.
        /// </summary>
        public int Value
        {
            // Returns the value stored by the last OnChanged. The row is not read here.
            get { return this.val; }
        }

        /// <summary>
        /// Обработчик события изменения данных поступающих в RTDB.
        /// </summary>
        /// <param name="sender">Ссылка на объект отправитель.</param>
        protected override void OnChanged(IRtdbRow sender)
        {
            // Stored before base.OnChanged runs, so anything the base notifies already sees the
            // new value. The cast holds because the only row given is an IntRtdbRow.
            this.val = ((IntRtdbRow)sender).Data;

            base.OnChanged(sender);
        }

        /// <summary>
        /// Получает значение данных.
        /// </summary>
        /// <returns>Текущее целочисленное значение.</returns>
        protected override object GetValue()
        {
            return this.val;
        }
    }
}
