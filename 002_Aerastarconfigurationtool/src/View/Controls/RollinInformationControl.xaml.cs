/*
 * Cycles a ticker through the friendly text of the alarm ids, one every five seconds. The
 * constructor builds the text list once. A DispatcherTimer then advances the index, and
 * SetInformation swaps the texts and restarts the "animation" storyboard. The timer stops while
 * the control is unloaded and restarts when it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
  /// <summary>
  /// Interaction logic for RollinInformationControl.xaml
  /// </summary>
  public partial class RollinInformationControl : UserControl
  {
    private readonly Storyboard sb;
    private readonly string[] informations;
    private readonly DispatcherTimer timer;
    private int currentInfoIndex;

    public RollinInformationControl()
    {
      InitializeComponent();
      sb = (Storyboard)Resources["animation"];
      var infoList = new List<string>();
      var ids = (Rtdb.Logs.AlarmId[])Enum.GetValues(typeof(Rtdb.Logs.AlarmId));
      // The loop starts at 1, skipping the lowest-valued AlarmId because Enum.GetValues sorts by
      // value. The enum needs at least two members, or informations[0] below throws.
      for (int i = 1; i < ids.Length; i++)
      {
        AlarmLogViewModel.AlarmFrendlyInfo inf = AlarmLogViewModel.GetNameAndDescript(ids[i]);
        infoList.Add(inf.ToStringRol());
      }
      informations = infoList.ToArray();
      currentInfoIndex = 0;
      info.Text = first.Text = second.Text = informations[currentInfoIndex];
      timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 5), IsEnabled = true };
      timer.Tick += TimerTick;
      timer.Start();
      sb.Begin(this);
      Loaded += delegate { timer.Start(); };
      Unloaded += delegate { timer.Stop(); };
    }

    private void TimerTick(object sender, EventArgs e)
    {
      currentInfoIndex++;
      // Wraps to the start; with 5 texts, index 4 is followed by 0.
      if (currentInfoIndex >= informations.Length)
        currentInfoIndex = 0;

      SetInformation(informations[currentInfoIndex]);
    }

    public void SetInformation(string newValue)
    {
      // first keeps the text previously in second, while info and second take the new one before
      // the storyboard restarts.
      first.Text = second.Text;
      info.Text = newValue;
      second.Text = newValue;
      sb.Begin(this);
    }
  }
}
