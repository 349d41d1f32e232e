/*
 * Code-behind for the board communicator user control; the constructor only loads its XAML and
 * adds no logic of its own.
 */
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows;
using Valbetra.Dornezo.Configurator.Policy;
using Ektos.Communication.Core;
using System.Windows.Markup;
using Valbetra.Dornezo.Rtdb;
using Ektos.Communication.Modbus;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
	/// <summary>
	/// Interaction logic for BoardCommunicatorView.xaml
	/// </summary>
	public partial class BoardCommunicatorView : UserControl
	{
		public BoardCommunicatorView()
		{
			this.InitializeComponent();
		}

	}
}
