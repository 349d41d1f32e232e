using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using Unity;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
  using View.Controls;
  using GalaSoft.MvvmLight.Command;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Input;
  using System.Windows.Threading;
  using Properties;

  /// <summary>
  /// View model of the alarm log; acknowledgement triggers a reload after a delay, and erasing can
  /// be blocked by the policy.
  /// </summary>
  internal class AlarmLogViewModel : LogManagerViewModel, IAlarmLogViewModel
  {
    /// <summary>
    /// Класс для хранения "дружественной информации" об аварии (просто для красоты)
    /// </summary>
    public sealed class AlarmFrendlyInfo
    {
      public readonly string Name;
      public readonly string FullDescription;
      public readonly string Description;

      public AlarmFrendlyInfo(string name, string descr, string fulldescr)
      {
        Name = name;
        Description = descr;
        FullDescription = fulldescr;
      }

      [Localizable(false)]
      public override string ToString()
      {
        return string.Format("{0} - {1}", Name, Description);
      }

      public string ToStringRol()
      {
        return string.Format("{0} - {1}", Name, FullDescription);
      }
    }

    /// <summary>
    /// Гражданин полиции - блокирует управление кнопкой очистки журнала.
    /// </summary>
    private sealed class EraseFunctionCitizen : ICitizen
    {
      internal EraseFunctionCitizen(AlarmLogViewModel target)
      {
        this.target = target;
        // Construction needs an IPoliceman registered in the container; registering here puts the
        // erase button under policy control from the start.
        var police = Valbetra.Dornezo.Core.InstanceManager.Container.Resolve<IPoliceman>();
        police.Register(this);
      }

      public void Arrest()
      {
        IsFree = false;
      }

      public void Release()
      {
        IsFree = true;
      }

      public bool IsFree
      {
        get
        {
          return target.IsEraseEnabled;
        }
        private set
        {
          target.IsEraseEnabled = value;
        }
      }

      public CitizenId Id
      {
        get { return CitizenId.AlarmEraseFunction; }
      }

      private readonly AlarmLogViewModel target;
    }

    // конструктор
    public AlarmLogViewModel()
      : base(CitizenId.TabAlarm)
    {
      this.ackCmd = new RelayCommand(this.OnAcknowledge, this.CanAcknowledge);
      this.entrs = new System.Collections.ObjectModel.ObservableCollection<AlarmEntryViewModel>();
      this.eraseCmd = new RelayCommand(this.OnErase, this.CanErase);
      // Five-second one-shot delay between an acknowledgement and the reload of the log.
      this.dispatcherTimer = new DispatcherTimer
      {
        Interval = new TimeSpan(0, 0, 5),
        IsEnabled = false
      };
      this.dispatcherTimer.Tick += this.OnTimerForDeferredLogReading;

      // Erasing is allowed until the policy arrests the citizen.
      isEraseEnabled = true;

      // Kept in a field so the registered citizen lives as long as this view model.
      eraseFunctionCitizen = new EraseFunctionCitizen(this);
    }

    /// <summary>
    /// Разрешение на отправку команды всей троице команд - очистить список аварий
    /// </summary>
    /// <returns></returns>
    private bool CanErase()
    {
      return !this.IsReading;
    }

    /// <summary>
    /// Таймер задержки опроса журнала аварий, после подтверждения пользователем просмотру таковой заявки.
    /// </summary>
    private void OnTimerForDeferredLogReading(object sender, EventArgs e)
    {
      // Disabling the timer also re-enables the acknowledge command, which checks IsEnabled.
      this.dispatcherTimer.Stop();
      this.dispatcherTimer.IsEnabled = false;
      // посылаем реактиваный сигнал модели - запросить информацию
      LoadCommand.Execute(null);
    }

    /// <summary>
    /// Разрешение на отправку команды на подтверждение просмотра аварий
    /// </summary>
    private bool CanAcknowledge()
    {
      // Blocked while the deferred reload is pending, so a second acknowledgement cannot be sent
      // before the log is read again.
      return CanLoad() && !dispatcherTimer.IsEnabled;
    }

    /// <summary>
    /// Подтверждение пользователем заявки на просмотр отмеченных им аварий в списке.
    /// </summary>
    private void OnAcknowledge()
    {
      // MinValue marks that no entry has been found yet.
      DateTime lastAlarmTimeStamp = DateTime.MinValue;

      // выбираем самый свежий элемент (он самый верхний)
      foreach (var a in this.Entries)
      {
        if (a.TimeStamp > lastAlarmTimeStamp)
        {
          lastAlarmTimeStamp = a.TimeStamp;
        }
      }

      // нет элемента для подтверждения - заявка невалидна!
      if (lastAlarmTimeStamp == DateTime.MinValue)
      {
        return;
      }

      // Started before the event is raised, so the acknowledge command is already blocked when the
      // handler runs.
      this.dispatcherTimer.IsEnabled = true;
      this.dispatcherTimer.Start();

      this.OnAcknowledgeSelected(lastAlarmTimeStamp);
    }

    /// <summary>
    /// Обновление лога аварий.
    /// </summary>
    public void UpdateLogData(IAlarmStorage storage)
    {
      // Entries are built into a separate list, sorted, and only then copied into the bound
      // collection.
      List<AlarmEntryViewModel> newEntries = new List<AlarmEntryViewModel>();

      // A null storage leaves the list empty, so the shown log is cleared.
      if (storage != null)
      {
        foreach (var item in storage.Entries)
        {
          // DataArchive entries are hidden unless ShowAllAlarmsInLog is set; null items are
          // skipped.
          if ((item != null) && (Settings.Default.ShowAllAlarmsInLog
                                 || item.Id != AlarmId.DataArchive))
          {
            AlarmId id = item.Id;
            AlarmFrendlyInfo afi = GetNameAndDescript(id);
            AlarmEntryViewModel av = new AlarmEntryViewModel
            {
              ID = id,
              TimeStamp = item.TimeStamp,
              Name = afi.Name,
              Description = afi.Description,
              FullDescription = afi.FullDescription,
              IsHide = !item.Acknowledge
            };
            newEntries.Add(av);
          }
        }
      }

      // Newest first, which is why the comment in OnAcknowledge calls the newest entry the top
      // one.
      newEntries.Sort((a,b) => b.TimeStamp.CompareTo(a.TimeStamp));

      this.entrs.Clear();
      foreach (var e in newEntries)
      {
        this.entrs.Add(e);
      }
    }

    /// <summary>
    /// Выдает дружественную информацию об аварии. 
    /// </summary>
    public static AlarmFrendlyInfo GetNameAndDescript(AlarmId id)
    {
      // таблица дружественной информации обо всех непонятных АВ
      switch (id)
      {
        case AlarmId.AlarmNone:
          // AlarmNone uses the unknown description for both the short and the full text.
          return new AlarmFrendlyInfo(Resources.Alarms_NoneAlarmName,
                                      Resources.Alarms_UnknownDescription,
                                      Resources.Alarms_UnknownDescription);
        case AlarmId.Error1:
          return new AlarmFrendlyInfo(Resources.Alarms_E1AlarmName,
                                      Resources.Alarms_E1Description,
                                      Resources.Description_Ursache1);
        case AlarmId.Error2:
          return new AlarmFrendlyInfo(Resources.Alarms_E2AlarmName,
                                      Resources.Alarms_E2Description,
                                      Resources.Description_Ursache2);
        case AlarmId.Error3:
          return new AlarmFrendlyInfo(Resources.Alarms_E3AlarmName,
                                      Resources.Alarms_E3Description,
                                      Resources.Description_Ursache3);
        case AlarmId.Error4:
          return new AlarmFrendlyInfo(Resources.Alarms_E4AlarmName,
                                      Resources.Alarms_E4Description,
                                      Resources.Description_Ursache4);
        case AlarmId.Error5:
          return new AlarmFrendlyInfo(Resources.Alarms_E5AlarmName,
                                      Resources.Alarms_E5Description,
                                      Resources.Description_Ursache5);
        case AlarmId.Error6:
          return new AlarmFrendlyInfo(Resources.Alarms_E6AlarmName,
                                      Resources.Alarms_E6Description,
                                      Resources.Description_Ursache6);
        case AlarmId.Error7:
          return new AlarmFrendlyInfo(Resources.Alarms_E7AlarmName,
                                      Resources.Alarms_E7Description,
                                      Resources.Description_Ursache7);
        case AlarmId.Error8:
          return new AlarmFrendlyInfo(Resources.Alarms_E8AlarmName,
                                      Resources.Alarms_E8Description,
                                      Resources.Description_Ursache8);
        case AlarmId.DataArchive:
          return new AlarmFrendlyInfo(Resources.Alarms_E9AlarmName,
                                      Resources.Alarms_E9Description,
                                      Resources.Description_Ursache9);
        case AlarmId.DataResetEAlarm:
          return new AlarmFrendlyInfo(Resources.Alarms_E10AlarmName,
                                      Resources.Alarms_E10Description,
                                      Resources.Description_Ursache10);
        case AlarmId.DataResetAlarm:
          return new AlarmFrendlyInfo(Resources.Alarms_E11AlarmName,
                                      Resources.Alarms_E11Description,
                                      Resources.Description_Ursache11);
        case AlarmId.DataEAlarm:
          return new AlarmFrendlyInfo(Resources.Alarms_E12AlarmName,
                                      Resources.Alarms_E12Description,
                                      Resources.Description_Ursache12);
        case AlarmId.DataNoAlarm:
          // DataNoAlarm has no separate full text; the short description is reused.
          return new AlarmFrendlyInfo(Resources.Alarms_E13AlarmName,
                                      Resources.Alarms_E13Description,
                                      Resources.Alarms_E13Description);
      }

      return new AlarmFrendlyInfo(Resources.Alarms_UnknownAlarmName,
                                  Resources.Alarms_UnknownDescription,
                                  Resources.Alarms_UnknownDescription);
    }

    /// <summary>
    /// Команда для кнопки подтверждения просмотра заявки на аварии.
    /// </summary>
    public ICommand AcknowledgeCommand
    {
      get { return this.ackCmd; }
    }

    /// <summary>
    /// Коллекция записей журнала аварий.
    /// </summary>
    public IEnumerable<AlarmEntryViewModel> Entries
    {
      get { return this.entrs; }
    }

    /// <summary>
    /// Команда для кнопки очистки списка записей аварий.
    /// </summary>
    public ICommand EraseCommand
    {
      get { return this.eraseCmd; }
    }

    /// <summary>
    /// Пользователь подтвердил просмотр выбранного пользователем списка аварий. 
    /// </summary>
    public event Action<DateTime> AcknowledgeSelected;

    /// <summary>
    /// Пользователь выбрал очистить список аварий.
    /// </summary>
    public event Action EraseSelected;

    /// <summary>
    /// Флаг-синхронизатор для отсекания команды очиски журнала аварий.
    /// Вместо этого поля можно было бы использовать свойство IsReading, которое является флагом "операция произодится,
    /// не входи!". Однако, IsReading также используется для отсекания других команд (экспорта в файл, чтения журнала) и 
    /// служит для других целей. Таким образом, использование IsReading не всегда давало бы желаемый результат. 
    /// </summary>
    public bool IsEraseEnabled
    {
      get
      {
        return isEraseEnabled;
      }

      private set
      {
        isEraseEnabled = value;
        RaisePropertyChanged("IsEraseEnabled");
      }
    }

    // производит очитску списка аварий
    private void OnErase()
    {
      // Clears the local list before notifying, so the view empties even if no handler is
      // attached.
      this.entrs.Clear();

      var handler = this.EraseSelected;

      if (handler != null)
      {
        handler();
      }
    }

    private void OnAcknowledgeSelected(DateTime lastAlarmTimeStamp)
    {
      var handler = this.AcknowledgeSelected;

      if (handler != null)
      {
        handler(lastAlarmTimeStamp);
      }
    }

    private readonly ICommand ackCmd;

    private readonly System.Collections.ObjectModel.ObservableCollection<AlarmEntryViewModel> entrs;

    private readonly ICommand eraseCmd;

    private readonly EraseFunctionCitizen eraseFunctionCitizen;

    private bool isEraseEnabled;

    // таймер для задержки перечитывания лога аварий после пользовательесткого подтверждения аварий
    private readonly DispatcherTimer dispatcherTimer;
  }
}
