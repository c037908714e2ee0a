// Stand-in for Prism.Core (Prism.Commands): the delegate commands this project creates.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, () => true)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute();

        public override void Execute(object parameter) => _execute();

        /// <summary>
        /// The property becomes the condition, and its owner's PropertyChanged for it re-queries
        /// the command.
        /// </summary>
        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecute = canExecuteExpression.Compile();
            // Takes only a single property access and reads its owner once; Prism also follows
            // property chains.
            var member = (MemberExpression)canExecuteExpression.Body;
            var owner = Expression.Lambda<Func<object>>(Expression.Convert(member.Expression, typeof(object))).Compile()();
            if (owner is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter) => _execute((T)parameter);
    }

    /// <summary>
    /// Empty and not an ICommand, unlike Prism's, which registers and runs child commands.
    /// </summary>
    public class CompositeCommand
    {
    }
}
