using System;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// ICommand over an action and an optional test of whether it can run. CanExecute raises
    /// CanExecuteChanged when its answer differs from the last one, so a caller re-queries the
    /// command by calling CanExecute(null).
    /// </summary>
    class Command : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private bool? _lastAnswer;

        public Command(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            bool answer = _canExecute == null || _canExecute();
            if (_lastAnswer != answer)
            {
                _lastAnswer = answer;
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
            }
            return answer;
        }

        public virtual void Execute(object parameter)
        {
            _execute();
        }
    }

    /// <summary>
    /// The same, for an action that takes the command parameter.
    /// </summary>
    class Command<T> : Command
    {
        private readonly Action<T> _execute;

        public Command(Action<T> execute, Func<bool> canExecute = null)
            : base(null, canExecute)
        {
            _execute = execute;
        }

        public override void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
