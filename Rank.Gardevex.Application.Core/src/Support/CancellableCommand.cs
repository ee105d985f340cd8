using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Support
{
    /// <summary>
    ///     Generic cancellable command
    /// </summary>
    public class CancellableCommand<T> : CancellableCommand
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        public CancellableCommand(Action<T> execute)
            : base(o => execute((T)o))
        {
            // The check runs after the base constructor, which is fine because the wrapping lambda
            // only calls execute when the command runs. A parameter not castable to T throws at
            // execution.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public CancellableCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(o => execute((T)o), (o) => canExecute((T)o))
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            if (canExecute == null)
            {
                throw new ArgumentNullException("canExecute");
            }
        }
    }

    /// <summary>
    ///     Non-generic cancellable command.
    /// </summary>
    public class CancellableCommand : Command, ICommand
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        public CancellableCommand(Action<object> execute) : base(execute)
        {
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        public CancellableCommand(Action execute)
            : base(execute)
        {
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public CancellableCommand(Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public CancellableCommand(Action execute, Func<bool> canExecute)
            : base(execute, canExecute)
        {
        }

        /// <summary>
        ///     Executing event.
        /// </summary>
        public event EventHandler<CancelCommandEventArgs> Executing;

        /// <summary>
        ///     Executed event.
        /// </summary>
        public event EventHandler<object> Executed;

        /// <summary>
        /// Because the class re-lists ICommand, calls made through the interface, such as from
        /// bindings, reach this method and not the hidden base Execute.
        /// </summary>
        public new void Execute(object parameter)
        {
            // Choose to cancel the execution
            var cancelEvent = Executing;
            var args = new CancelCommandEventArgs(parameter);
            if (cancelEvent != null)
            {
                cancelEvent(this, args);
            }
            // Any Executing handler that sets Cancel skips both the command and the Executed
            // event.
            if (args.Cancel)
            {
                return;
            }

            // Do the command
            base.Execute(parameter);

            // Notify
            var doneEvent = Executed;
            if (doneEvent != null)
            {
                // Executed fires only after base.Execute returns, and only if Executing did not
                // cancel.
                doneEvent(this, parameter);
            }
        }
    }

    /// <summary>
    ///     Arguments for command cancel execute event.
    /// </summary>
    public class CancelCommandEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="commandArgument"></param>
        public CancelCommandEventArgs(object commandArgument)
        {
            // The argument is kept so Executing handlers can decide on cancellation from the
            // command parameter.
            CommandArgument = commandArgument;
        }

        /// <summary>
        ///     Returns the command argument.
        /// </summary>
        public object CommandArgument { get; private set; }
    }
}
