/*
 * Describes one chart trend: display name, parameter, color and an optional tooltip, plus
 * selection and taken flags that the view toggles.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public class TrandViewModel : CitizenViewModel
	{
		readonly string name;
		readonly string ToolTipname;
		bool visibleToolTip;
		readonly ParameterNames paramId;
		readonly Color color;
		bool isSelected;
		bool isTaken;

		/// <summary>
		/// Without a tooltip name, ToolTipName is null and VisibleToolTip is false.
		/// </summary>
		public TrandViewModel(string name, ParameterNames paramId, Color color, CitizenId id)
			: base(id)
		{
			this.name = name;
			this.paramId = paramId;
			this.color = color;
			visibleToolTip = false;
		}
		/// <summary>
		/// The tooltip shows only for a non-empty name; a null tooltipname throws when Length is
		/// read.
		/// </summary>
		public TrandViewModel(string name, ParameterNames paramId, Color color, CitizenId id, string tooltipname)
			: base(id)
		{
			this.name = name;
			this.paramId = paramId;
			this.color = color;
			this.ToolTipname = tooltipname;
			if (tooltipname.Length > 0)
			{
				visibleToolTip = true;
			}
		}

		public bool IsSelected
		{
			get { return isSelected; }
			// Raises PropertyChanged on every set, even when the value is unchanged.
			set
			{
				isSelected = value;
				this.RaisePropertyChanged("IsSelected");
			}
		}

		public bool IsTaken
		{
			get { return isTaken; }
			set
			{
				// Only a real change notifies, first through PropertyChanged and then through
				// Taken with the new value.
				if (isTaken != value)
				{
					isTaken = value;
					this.RaisePropertyChanged("IsTaken");
					this.OnTaken();
				}
			}
		}

		public event Action<bool> Taken;

		void OnTaken()
		{
			var t = this.Taken;
			if (t != null)
			{
				t(this.isTaken);
			}
		}

		public string Name
		{
			get { return name; }
		}
		public string ToolTipName
		{
			get { return ToolTipname; }
		}
		public bool VisibleToolTip
		{
			get { return visibleToolTip; }
		}

		public ParameterNames ParameterName
		{
			get { return paramId; }
		}

		public Color Color
		{
			get { return color; }
		}
	}

}
