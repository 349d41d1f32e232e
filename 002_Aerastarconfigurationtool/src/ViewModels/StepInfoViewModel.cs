/*
 * View model for one row of a step list. It holds a message plus current and done flags, derives
 * an image resource path from the flags, and raises a change notification for every property it
 * changes.
 */
using System.ComponentModel;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model for StepsListView.
    /// </summary>
    public class StepInfoViewModel : ViewModelLocal
    {
        #region Fields

        private string message;

        private bool isCurrent;

        private bool isDone;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Description to show in DataGrid
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value; 
                RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// Flag to decide which image the step have
        /// </summary>
        public bool IsCurrent
        {
            get { return isCurrent; }
            set
            {
                isCurrent = value;
                // ImagePath depends on both flags, so each flag setter notifies it as well.
                RaisePropertyChanged("IsCurrent");
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Flag to decide which image the step have
        /// </summary>
        public bool IsDone
        {
            get { return isDone; }
            set
            {
                isDone = value;
                RaisePropertyChanged("IsDone");
                RaisePropertyChanged("ImagePath");
            }
        }

        [Localizable(false)]
        public string ImagePath
        {
            get
            {
                // Current takes precedence over done: a step with both flags set shows the current
                // image, and a step with neither flag shows the point image.
                if (isCurrent)
                {
                    return "/DorviVel;component/Resource/StepInfoCurrent.png";
                }
                if (isDone)
                {
                    return "/DorviVel;component/Resource/StepInfoDone.png";
                }
                return "/DorviVel;component/Resource/StepInfoPoint.png";
            }
        }

        #endregion

        #region Constructors

        public StepInfoViewModel() 
        {
        }
        
        #endregion
    }
}
