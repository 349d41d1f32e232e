/*
 * One row of a flow versus pressure-drop table. The single flow value is paired with each fan's
 * reading, fan1 as Fan1 and fan2 as Fan2, each in its own FlowPressurePair.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Valbetra.Dornezo.Configurator.Models;

    public class FlowPresDropTableRow
    {
        /// <summary>
        /// The exh field backs Fan2 and the sup field backs Fan1.
        /// </summary>
        private readonly FlowPressurePair exh;
        private readonly int flow;
        private readonly FlowPressurePair sup;

        public FlowPresDropTableRow(int flow, double fan1, double fan2)
        {
            this.flow = flow;
            this.sup = new FlowPressurePair(flow, fan1);
            this.exh = new FlowPressurePair(flow, fan2);
        }

        public int Flow
        {
            get { return this.flow; }
        }

        public FlowPressurePair Fan1
        {
            get { return this.sup; }
        }

        public FlowPressurePair Fan2
        {
            get { return this.exh; }
        }
    }
}
