/*
 * Static helpers that stand in for MessageBox.Show. Each one builds a CustomMessageBoxWindow from
 * the text, caption, button set and icon it is given, sets an owner or custom button captions
 * where the overload takes them, shows the window modally and returns its Result. ShowDialog
 * blocks until the window closes, so Result is read only after the user has answered, and every
 * setting has to be made before ShowDialog is called.
 */
using Valbetra.Dornezo.Configurator.View.Controls;
using System.Windows;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
  /// <summary>
  /// Класс - замена для стандартного диалога Windows.MessageBox.Show.
  /// </summary>
  public static class CustomMessageBox
  {
    /// <summary>
    /// The shortest overload passes only the text, leaving caption, buttons and icon to that
    /// constructor overload.
    /// </summary>
    public static MessageBoxResult Show(string messageBoxText)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText);
      msgBox.ShowDialog();
      // Result is read after ShowDialog returns, so it holds the answer from the closed window.
      return msgBox.Result;
    }

    public static MessageBoxResult Show(string messageBoxText, string caption)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption);
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    /// <summary>
    /// The owner overloads set Owner before showing, so the dialog is owned by that window for as
    /// long as it is modal.
    /// </summary>
    public static MessageBoxResult Show(Window owner, string messageBoxText)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText);
      msgBox.Owner = owner;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption);
      msgBox.Owner = owner;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, button);
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    /// <summary>
    /// SplashWindow uses this overload with OKCancel and treats a Cancel result as a refusal.
    /// </summary>
    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, button, icon);
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    //публичные методы представляют диалоги, которые необходимы для конкретной цели

    public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText)
    {
      // The button set is fixed to OK, so only the OK caption needs replacing.
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK);
      msgBox.OkButtonText = okButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    /// <summary>
    /// The icon variants differ only in passing a MessageBoxImage to the constructor.
    /// </summary>
    public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText, MessageBoxImage icon)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK, icon);
      msgBox.OkButtonText = okButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText)
    {
      // OKCancel shows two buttons, and both captions are replaced from the arguments.
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel);
      msgBox.OkButtonText = okButtonText;
      msgBox.CancelButtonText = cancelButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText, MessageBoxImage icon)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel, icon);
      msgBox.OkButtonText = okButtonText;
      msgBox.CancelButtonText = cancelButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText)
    {
      // YesNo gets Yes and No captions, and the Cancel caption is left unset.
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo);
      msgBox.YesButtonText = yesButtonText;
      msgBox.NoButtonText = noButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText, MessageBoxImage icon)
    {
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo, icon);
      msgBox.YesButtonText = yesButtonText;
      msgBox.NoButtonText = noButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText)
    {
      // All three captions are set because YesNoCancel shows all three buttons.
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel);
      msgBox.YesButtonText = yesButtonText;
      msgBox.NoButtonText = noButtonText;
      msgBox.CancelButtonText = cancelButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }

    public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText, MessageBoxImage icon)
    {
      // Same as the overload above, with the icon passed to the window constructor.
      var msgBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel, icon);
      msgBox.YesButtonText = yesButtonText;
      msgBox.NoButtonText = noButtonText;
      msgBox.CancelButtonText = cancelButtonText;
      msgBox.ShowDialog();
      return msgBox.Result;
    }
  }
}
