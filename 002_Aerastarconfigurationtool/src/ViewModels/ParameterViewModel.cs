namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Valbetra.Dornezo.Rtdb;
    using Valbetra.Dornezo.Rtdb.Models;

    /// <summary>
    /// Представляет модель вида для описания параметров системы инженерного интерфейса.
    /// </summary>
    public sealed class ParameterViewModel : ViewModelLocal, IParameterViewModel
    {
        /// <summary>
        /// Ссылка на обрабатываемое значение.
        /// </summary>
        private readonly IRtdbRow row;

        /// <summary>
        /// Текущее значение.
        /// </summary>
        private string val;

        /// <summary>
        /// Сохраняет строковое представление параметра для редактирования.
        /// </summary>
        private string edit;

        /// <summary>
        /// Признак того, что описание параметра выделено.
        /// </summary>
        private bool isSel;

        /// <summary>
        /// Сохраняет представление строки описания параметра.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Сохраняет признак того, корректно ли записанно строковое представление параметра.
        /// </summary>
        private bool isValid = true;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ParameterViewModel"/>.
        /// </summary>
        /// <param name="row">Описание параметра.</param>
        public ParameterViewModel(IRtdbRow row)
        {
            // A null row is rejected before any subscription is made.
            if (row == null)
            {
                throw new System.ArgumentNullException("row");
            }

            this.row = row;
            // Editor and Value both start from the current data text.
            this.Editor = this.Value = row.Data.ToString();

            // Later changes refresh Value only, so text typed into Editor is not overwritten. The
            // handler references this view model, so the row keeps it reachable while subscribed.
            this.row.Changed += (r) => { this.Value = r.Data.ToString(); };
            // The parameter's enum name is the resource key for its description.
            string name = this.row.Name.ToString();
            string tmp;
            
            try
            {
                // GetString returns null for a missing key, so Description can be null; only an
                // exception yields an empty string.
                tmp = Valbetra.Dornezo.Rtdb.Properties.Resources.ResourceManager.GetString(name);
            }
            catch
            {
                tmp = string.Empty;
            }

            this.description = tmp;
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public Range Range { get; set; }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public ParameterNames ParamName
        {
            get { return this.row.Name; }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public string Name
        {
            // The same enum name that serves as the resource key for Description.
            get { return this.ParamName.ToString(); }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public string Value
        {
            get
            {
                return this.val;
            }

            private set
            {
                // String equality is ordinal, so unchanged text raises no notification.
                if (this.val != value)
                {
                    this.val = value;
                    this.RaisePropertyChanged(() => this.Value);
                }
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public string Editor
        {
            get { return this.edit; }
            set
            {
                this.edit = value;
                this.RaisePropertyChanged(() => this.Editor);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            set 
            { 
                // IsInvalid is derived from this field, so it is raised together with IsValid.
                this.isValid = value;
                this.RaisePropertyChanged(() => this.IsValid);
                this.RaisePropertyChanged(() => this.IsInvalid);
            }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                return !this.isValid;
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public bool IsSelected
        {
            get { return isSel; }
            set 
            { 
                // Notifies on every set, even when the value is unchanged.
                this.isSel = value;
                this.RaisePropertyChanged(() => this.IsSelected);
            }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public IRtdbRow Row
        {
            get
            {
                return this.row;
            }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public string Description
        {
            get { return this.description; }
        }
    }
}
