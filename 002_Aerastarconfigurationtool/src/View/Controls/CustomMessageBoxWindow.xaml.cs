/*
 * A message box window whose caption, text, button labels and icon are set in code, and whose
 * Result records which button closed it. Each constructor sets the message and, where given, the
 * caption. It then uses DisplayButtons to pick which of the four buttons are shown and focused,
 * and either hides the image or loads a system icon through DisplayImage. A click on a visible
 * button stores the matching MessageBoxResult and closes the window, so callers read Result after
 * it has closed. If it is closed another way, Result stays MessageBoxResult.None.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for CustomMessageBoxWindow.xaml
    /// </summary>
    public partial class CustomMessageBoxWindow : System.Windows.Window
    {
        #region Attributes

        public string Caption
        {
            get
            {
                return this.Title;
            }

            set
            {
                this.Title = value;
            }
        }

        public string Message
        {
            get
            {
                return this.TextBlock_Message.Text;
            }

            set
            {
                this.TextBlock_Message.Text = value;
            }
        }

        public string OkButtonText
        {
            get
            {
                // ToString is called on Content, so this throws NullReferenceException if the
                // button's Content has been set to null. The same holds for the other label
                // getters.
                return this.Button_OK.Content.ToString();
            }

            set
            {
                this.Button_OK.Content = value;
            }
        }

        public string CancelButtonText
        {
            get
            {
                return this.Button_Cancel.Content.ToString();
            }

            set
            {
                this.Button_Cancel.Content = value;
            }
        }

        public string YesButtonText
        {
            get
            {
                return this.Button_Yes.Content.ToString();
            }

            set
            {
                this.Button_Yes.Content = value;
            }
        }

        public string NoButtonText
        {
            get
            {
                return this.Button_No.Content.ToString();
            }

            set
            {
                this.Button_No.Content = value;
            }
        }

        /// <summary>
        /// Set only by the four click handlers. It stays at its default, MessageBoxResult.None,
        /// until a button is clicked.
        /// </summary>
        public MessageBoxResult Result { get; set; }
        
        #endregion

        #region Constructors

        /// <summary>
        /// With no caption argument the window keeps the title from its markup.
        /// </summary>
        public CustomMessageBoxWindow(string message)
        {
            InitializeComponent();
            this.Message = message;
            this.Image_MessageBox.Visibility = Visibility.Hidden;
            this.DisplayButtons(MessageBoxButton.OK);
        }

        public CustomMessageBoxWindow(string message, string caption)
        {
            InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Hidden;
            this.DisplayButtons(MessageBoxButton.OK);
        }

        public CustomMessageBoxWindow(string message, string caption, MessageBoxButton button)
        {
            InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Hidden;
            this.DisplayButtons(button);
        }

        public CustomMessageBoxWindow(string message, string caption, MessageBoxImage image)
        {
            InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.DisplayImage(image);
            this.DisplayButtons(MessageBoxButton.OK);
        }

        /// <summary>
        /// Combines a button set with an icon. The image ends up visible because DisplayImage runs
        /// after it is hidden.
        /// </summary>
        public CustomMessageBoxWindow(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Hidden;
            this.DisplayButtons(button);
            this.DisplayImage(image);
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows only the buttons of the requested set and hides the rest. It gives keyboard focus
        /// to OK or Yes, whichever leads the set.
        /// </summary>
        private void DisplayButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    this.Button_OK.Visibility = Visibility.Visible;
                    this.Button_OK.Focus();
                    this.Button_Cancel.Visibility = Visibility.Visible;
                    this.Button_Yes.Visibility = Visibility.Hidden;
                    this.Button_No.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNo:
                    this.Button_Yes.Visibility = Visibility.Visible;
                    this.Button_Yes.Focus();
                    this.Button_No.Visibility = Visibility.Visible;
                    this.Button_OK.Visibility = Visibility.Hidden;
                    this.Button_Cancel.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNoCancel:
                    this.Button_Yes.Visibility = Visibility.Visible;
                    this.Button_Yes.Focus();
                    this.Button_No.Visibility = Visibility.Visible;
                    this.Button_Cancel.Visibility = Visibility.Visible;
                    this.Button_OK.Visibility = Visibility.Hidden;
                    break;
                // Handles MessageBoxButton.OK and any other value by showing OK alone.
                default:
                    this.Button_OK.Visibility = Visibility.Visible;
                    this.Button_OK.Focus();
                    this.Button_Yes.Visibility = Visibility.Hidden;
                    this.Button_No.Visibility = Visibility.Hidden;
                    this.Button_Cancel.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Converts the native icon Handle into a WPF BitmapSource that the Image control can
        /// display.
        /// </summary>
        private ImageSource ToImageSource(System.Drawing.Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(), BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Exclamation, Hand, Stop and Asterisk share values with Warning, Error and Information,
        /// so they fall into the same cases. None falls to the default and still shows the
        /// information icon.
        /// </summary>
        private void DisplayImage(MessageBoxImage image)
        {
            Icon icon;

            switch (image)
            {                    
                case MessageBoxImage.Warning:
                    icon = System.Drawing.SystemIcons.Exclamation;
                    break;
                case MessageBoxImage.Error:
                    icon = System.Drawing.SystemIcons.Hand;
                    break;
                case MessageBoxImage.Information:
                    icon = System.Drawing.SystemIcons.Information;
                    break;
                case MessageBoxImage.Question:
                    icon = System.Drawing.SystemIcons.Question;
                    break;
                default:
                    icon = System.Drawing.SystemIcons.Information;
                    break;
            }

            this.Image_MessageBox.Source = ToImageSource(icon);
            this.Image_MessageBox.Visibility = Visibility.Visible;            
        }
        #endregion

        #region Events

        /// <summary>
        /// Each handler stores its result before Close, so the value is in place once the window
        /// has closed.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }
        #endregion
    }
}
