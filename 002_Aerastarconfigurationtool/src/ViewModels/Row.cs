/*
 * Immutable value holding a minimum, maximum and value exactly as given, with no check that val
 * lies between them or that min is at most max. default(Row) is all zeros.
 */
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Rtdb;
using C1.WPF.C1Chart;
using C1.WPF.DateTimeEditors;
using Valbetra.Dornezo.Configurator.Models;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.ViewModels;
using Microsoft.Win32;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public struct Row
	{
		readonly int max;
		readonly int min;
		readonly int val;

		public Row(int min, int max, int val)
		{
			this.min = min;
			this.max = max;
			this.val = val;
		}

		public int Min
		{
			get { return min; }
		}

		public int Max
		{
			get
			{
				return max;
			}
		}

		public int Val
		{
			get { return val; }
		}
	}

}
