/*
 * Supplies a data source whose result is the Input_PC_Tool resource text, delivered synchronously
 * when a query begins.
 */
using System;
using System.Windows.Data;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public class TxtDataProvider : DataSourceProvider
    {
        public string Uri { get; set; }

        protected override void BeginQuery()
        {
            try
            {
                OnQueryFinished(Resources.Input_PC_Tool);
            }
            catch (Exception fail)
            {
                // Any exception while reading the resource is handed to the binding system as the
                // query error, with null data.
                OnQueryFinished(null, fail, null, null);
            }
        }
    }
}
