/*
 * Base for handlers that turn one or more rows into a value. Each row's Changed event calls
 * OnChanged, and overrides decode the rows before calling base, which raises Changed.
 */
using System;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
	using Valbetra.Dornezo.Rtdb;

	public abstract class RtdbDataHandler : IRtdbDataHandler
	{

		protected abstract object GetValue();

		protected RtdbDataHandler(params IRtdbRow[] rows)
		{
			foreach (var row in rows) {
				row.Changed += this.OnChanged;
			}
		}

		public object Value
		{
			get { return GetValue(); }
		}

		public event Action Changed;

		protected virtual void OnChanged(IRtdbRow sender)
		{
			RaiseChanged();
		}

		void RaiseChanged()
		{
			var handler = this.Changed;
			if (handler != null) {
				handler();
			}
		}

	}
}
