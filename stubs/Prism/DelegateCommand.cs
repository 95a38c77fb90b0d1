// Stand-in for Prism 4's DelegateCommand and DelegateCommand<T>: only the members that Report calls.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            this._executeMethod = executeMethod;
        }

        /// <summary>
        /// Here handlers are dropped and the event never fires, unlike Prism, where
        /// RaiseCanExecuteChanged notifies subscribers.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(T parameter)
        {
            this._executeMethod(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            this.Execute(parameter == null ? default(T) : (T)parameter);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : base(o => executeMethod())
        {
        }

        public void Execute()
        {
            this.Execute(null);
        }
    }
}
