/*
 * Base of the real-time database rows, holding the constant config entry for the row's lifetime.
 * Update has the subclass decode the raw bits and then raises Changed with the row. The untyped
 * IRtdbRow.Data returns whatever the subclass's GetData gives.
 */
using System;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// A row of the <see cref="RealTimeDataBase"/>: decodes the raw value by the parameter's type.
    /// </summary>
    public abstract class RtdbRow : IRtdbRow
    {
        private readonly IRtdbConfigEntry config;

        protected RtdbRow(IRtdbConfigEntry config)
        {
            if (config == null)
                throw new ArgumentNullException("config");

            this.config = config;
        }

        public event Action<IRtdbRow> Changed;

        public ParameterNames Name
        {
            get { return config.Parameter; }
        }

        public IRtdbConfigEntry Config
        {
            get { return config; }
        }

        object IRtdbRow.Data
        {
            get { return GetData(); }
        }

        internal void Update(RawData raw)
        {
            // Decoding comes first so Changed handlers already read the new value.
            Decode(raw);

            // Copying the handler means a handler removed between the null check and the call
            // cannot lead to calling null.
            var handler = Changed;
            if (handler != null)
                handler(this);
        }

        protected abstract object GetData();

        protected abstract void Decode(RawData raw);
    }
}
