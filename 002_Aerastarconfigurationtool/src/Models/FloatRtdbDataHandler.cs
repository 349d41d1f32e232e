namespace Valbetra.Dornezo.Configurator.Models
{
    using Valbetra.Dornezo.Rtdb;

    /// <summary>
    /// Handler of a floating point variable of the RTDB.
    /// </summary>
    public class FloatRtdbDataHandler : RtdbDataHandler
    {
        /// <summary>
        /// The variable's floating point value.
        /// </summary>
        private float val;

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatRtdbDataHandler" /> class.
        /// </summary>
        /// <param name="row">RTDB variable with a floating point value.</param>
        public FloatRtdbDataHandler(FloatRtdbRow row)
            : base(new[] { row })
        {
        }

        /// <summary>
        /// Value of the RTDB variable.
        /// </summary>
        public float Value
        {
            // Returns the value stored by the last OnChanged. The row is not read here.
            get { return this.val; }
        }

        /// <summary>
        /// Handles a new value of the variable coming into the RTDB.
        /// </summary>
        /// <param name="sender">The row that changed.</param>
        protected override void OnChanged(IRtdbRow sender)
        {
            // Stored before base.OnChanged runs, so anything the base notifies already sees the
            // new value through Value and GetValue. The cast holds because the only row given is a
            // FloatRtdbRow.
            this.val = ((FloatRtdbRow)sender).Data;

            base.OnChanged(sender);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The current floating point value.</returns>
        protected override object GetValue()
        {
            return this.val;
        }
    }
}
