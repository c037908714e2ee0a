using System;
using System.Windows.Input;
using DevExpress.Diagram.Core;
using DevExpress.Xpf.Diagram;

namespace LabelPrinter.ViewModels
{
    public interface ILabelDesignerView
    {
        DiagramItemCollection DiagramItemCollection { get; }

        /// <summary>
        /// True while there is something to undo since the last ClearUndo.
        /// </summary>
        bool HasChanges { get; }

        ICommand UndoCommand { get; }

        ICommand RedoCommand { get; }

        void AddLabel();

        void AddPicture();

        void ClearUndo();

        void ExecuteInTransaction(Action<ITransaction> execute);
    }
}
