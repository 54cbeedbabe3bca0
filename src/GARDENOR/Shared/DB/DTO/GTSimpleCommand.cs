namespace GARDENOR.Shared.DB.DTO
{
  /// <summary>
  /// With no CanExecuteDelegate the command always reports it can run; with no ExecuteDelegate,
  /// Execute does nothing.
  /// </summary>
  public class GTSimpleCommand : System.Windows.Input.ICommand
  {
    [PostSharp.Patterns.Model.WeakEvent]
    public event System.EventHandler CanExecuteChanged
    {
      // Handlers go to CommandManager.RequerySuggested, so this command never raises the event
      // itself; bound controls re-query CanExecute whenever WPF suggests a refresh.
      add { System.Windows.Input.CommandManager.RequerySuggested += value; }
      remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
    }
    /// <summary>
    /// Set a custom function to determine if the command can be executed.
    /// </summary>
    public System.Predicate<object> CanExecuteDelegate { get; set; }
    /// <summary>
    /// Set a custom delegate to execute the command.
    /// </summary>
    public System.Action<object> ExecuteDelegate { get; set; }
    /// <summary>
    /// Implements Canexecute
    /// </summary>
    public bool CanExecute(object parameter) => this.CanExecuteDelegate?.Invoke(parameter) ?? true;
    /// <summary>
    /// Implements Execute.
    /// </summary>
    public void Execute(object parameter) => this.ExecuteDelegate?.Invoke(parameter);
  }
}
