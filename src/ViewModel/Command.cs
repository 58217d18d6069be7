/*
 * Adapts delegates to WPF's ICommand: Execute calls the stored action, and CanExecute asks the
 * optional predicate, answering true when no predicate was given.
 */
using System;
using System.Windows.Input;

namespace ValvaTo.ViewModel
{
    public class Command : ICommand
    {
        #region Variables

        private readonly Action<object> m_execute; // 用于保存命令需要执行的操作。
        private readonly Predicate<object> m_canExecute; // 用于保存命令是否可以执行的逻辑判断方法。
        private DateTime _lastTime = DateTime.MinValue;

        #endregion
        /// <summary>
        /// 构造器：传入需要执行的操作
        /// </summary>
        /// <param name="execute"></param>
        public Command(Action<object> execute)
        {
            m_execute = execute;
        }

        /// <summary>
        /// 构造器：传入需要执行的操作、能否执行的逻辑判断方法
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public Command(Action<object> execute, Predicate<object> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        #region ICommand members
        /// <summary>
        /// 返回一个bool，用于判断此命令对象是否可用
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // A command built with only an action is always enabled.
            return (m_canExecute == null) || m_canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go straight to CommandManager.RequerySuggested, so WPF asks CanExecute
            // again on its own input and focus changes, and this class never raises the event
            // itself.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Execute(object parameter)
        {
            m_execute(parameter);
        }
        #endregion
    }
}
