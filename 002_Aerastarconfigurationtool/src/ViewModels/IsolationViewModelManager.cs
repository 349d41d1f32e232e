namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Valbetra.Dornezo.Configurator.Models;

    /// <summary>
    /// Предоставляет интерфейс к видам моделей переключателя типа изоляции дома.
    /// </summary>
    public class IsolationViewModelManager : EnumViewModelManager<IsolationOfHouseKind, IsolationItemViewModel>
    {
        /// <summary>
        /// Сохраняект значение разрешения/запрещения переключения изоляции дома.
        /// </summary>
        private bool isEnabled;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="IsolationViewModelManager"/>.
        /// </summary>
        public IsolationViewModelManager()
            : base(
                  IsolationOfHouseKind.Undefined,
                  new[] 
                  {
                      IsolationOfHouseKind.Good,
                      IsolationOfHouseKind.Poor 
                  },
                  GetTitle)
        {
            // Undefined is passed apart from the selectable Good and Poor items; switching starts
            // enabled until IsEnabled is set to false.
            this.isEnabled = true;
        }

        /// <summary>
        /// Текстовое описание вида модели.
        /// </summary>
        /// <param name="value">Вид модели.</param>
        /// <returns>Текстовое описание вида модели.</returns>
        private static string GetTitle(IsolationOfHouseKind value)
        {
            switch (value)
            {
                case IsolationOfHouseKind.Good: return Properties.Resources.SettingsTab_House_IsolationGood;
                case IsolationOfHouseKind.Poor: return Properties.Resources.SettingsTab_House_IsolationPoor;
                // Any other value, such as Undefined, falls back to its enum name, which is not
                // localized.
                default: return value.ToString();
            }
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                // Raises the notification on every set, even when the value does not change.
                this.isEnabled = value;
                this.RaisePropertyChanged(() => this.IsEnabled);
            }
        }
    }
}
