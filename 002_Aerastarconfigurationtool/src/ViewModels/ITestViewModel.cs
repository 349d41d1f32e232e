using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the tests tab: the bypass and preheater tests.
    /// </summary>
    public interface ITestViewModel : IObserver
    {
        IBoardInfoViewModal BoardInfoViewModal { get; }

        BypassTestViewModel Bypass { get; }

        PreheatTestViewModel Preheater { get; }

        IEnumerable<TestPartViewModel> TestParts { get; }

        TestPartViewModel CurrentTestPart { get; set; }

        event Action<TestPartViewModel> PartChanged;

        event Action<IEnumerable<ParameterNames>> LoadRequest;
    }
}
