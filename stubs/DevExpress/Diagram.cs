// Stand-in for the DevExpress WPF diagram: items are controls on a canvas of the page's size; they
// are selected by a click, moved (or, from their lower right corner, resized) by dragging, and
// removed with Delete.
// Property changes and added items go through transactions, which Undo and Redo reverse and repeat.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Shapes;

namespace DevExpress.Diagram.Core.Shapes
{
    public class ShapeDescription
    {
    }
}

namespace DevExpress.Diagram.Core
{
    public static class BasicShapes
    {
        public static ShapeDescription Rectangle { get; } = new ShapeDescription();
    }

    public enum MeasureUnits
    {
        Pixels,
        Millimeters
    }

    public enum ModifySelectionMode
    {
        ReplaceSelection
    }

    public interface ITransaction
    {
        void AddAction(Action redo, Action undo);
    }

    public static class DiagramPropertyActions
    {
        public static void SetItemProperty(ITransaction transaction, object item, object value, PropertyDescriptor property)
        {
            var oldValue = property.GetValue(item);
            Action redo = () => property.SetValue(item, value);
            redo();
            transaction.AddAction(redo, () => property.SetValue(item, oldValue));
        }
    }
}

namespace DevExpress.Diagram.Core.Native
{
    public static class PropertyDescriptorHelper
    {
        public static PropertyDescriptor GetProperty<TOwner, TValue>(Expression<Func<TOwner, TValue>> expression)
        {
            var body = expression.Body is UnaryExpression convert ? convert.Operand : expression.Body;
            return TypeDescriptor.GetProperties(typeof(TOwner))[((MemberExpression)body).Member.Name];
        }
    }

    public static class AddRemoveDiagramItemActions
    {
        public static void AddItem(ITransaction transaction, DevExpress.Xpf.Diagram.DiagramItem item, DevExpress.Xpf.Diagram.DiagramControl owner)
        {
            Action redo = () => owner.Items.Add(item);
            redo();
            transaction.AddAction(redo, () => owner.Items.Remove(item));
        }
    }
}

namespace DevExpress.Xpf.Diagram
{
    public class DiagramItem : Control
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register(nameof(Position), typeof(Point), typeof(DiagramItem),
                new PropertyMetadata(new Point(), (d, e) =>
                {
                    Canvas.SetLeft((UIElement)d, ((Point)e.NewValue).X);
                    Canvas.SetTop((UIElement)d, ((Point)e.NewValue).Y);
                }));

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(nameof(TextAlignment), typeof(TextAlignment), typeof(DiagramItem), new PropertyMetadata(TextAlignment.Center));

        public DiagramItem()
        {
            Canvas.SetLeft(this, 0);
            Canvas.SetTop(this, 0);
            VerticalContentAlignment = VerticalAlignment.Center;
        }

        public Point Position
        {
            get => (Point)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        /// <summary>
        /// Only stored: this stub has no rotation at all, so the value changes nothing, while
        /// DevExpress uses it to allow or forbid rotating the item.
        /// </summary>
        public bool CanRotate { get; set; }
    }

    public class DiagramShape : DiagramItem
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(string), typeof(DiagramShape));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(nameof(Stroke), typeof(Brush), typeof(DiagramShape));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(DiagramShape));

        public static readonly DependencyProperty StrokeDashArrayProperty =
            DependencyProperty.Register(nameof(StrokeDashArray), typeof(DoubleCollection), typeof(DiagramShape));

        static DiagramShape()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DiagramShape), new FrameworkPropertyMetadata(typeof(DiagramShape)));
        }

        public string Content
        {
            get => (string)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>
        /// Only stored: the look comes from the default style, whereas DevExpress draws the outline
        /// that the shape description defines.
        /// </summary>
        public ShapeDescription Shape { get; set; }

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public DoubleCollection StrokeDashArray
        {
            get => (DoubleCollection)GetValue(StrokeDashArrayProperty);
            set => SetValue(StrokeDashArrayProperty, value);
        }
    }

    public class DiagramImage : DiagramItem
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(DiagramImage));

        static DiagramImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DiagramImage), new FrameworkPropertyMetadata(typeof(DiagramImage)));
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }

    public class DiagramItemCollection : ObservableCollection<DiagramItem>
    {
        // Clear reports no removed items, so the canvas is told to drop them all.
        protected override void ClearItems()
        {
            var removed = this.ToList();
            base.ClearItems();
            Cleared?.Invoke(removed);
        }

        internal event Action<List<DiagramItem>> Cleared;
    }

    public class DiagramSelectionChangedEventArgs : EventArgs
    {
    }

    public class UndoManager
    {
        private class Transaction : ITransaction
        {
            public readonly List<Tuple<Action, Action>> Actions = new List<Tuple<Action, Action>>();

            public void AddAction(Action redo, Action undo) => Actions.Add(Tuple.Create(redo, undo));
        }

        private readonly Stack<Transaction> _undo = new Stack<Transaction>();
        private readonly Stack<Transaction> _redo = new Stack<Transaction>();

        public bool CanUndo() => _undo.Count > 0;

        public bool CanRedo() => _redo.Count > 0;

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
        }

        internal void Execute(Action<ITransaction> execute)
        {
            var transaction = new Transaction();
            execute(transaction);
            if (transaction.Actions.Any())
            {
                _undo.Push(transaction);
                _redo.Clear();
            }
        }

        internal void Undo()
        {
            var transaction = _undo.Pop();
            foreach (var action in Enumerable.Reverse(transaction.Actions))
            {
                action.Item2();
            }
            _redo.Push(transaction);
        }

        internal void Redo()
        {
            var transaction = _redo.Pop();
            foreach (var action in transaction.Actions)
            {
                action.Item1();
            }
            _undo.Push(transaction);
        }
    }

    /// <summary>
    /// Holds only Undo and Redo, bound to the undo manager; the DevExpress class offers many more
    /// diagram commands.
    /// </summary>
    public class DiagramCommands
    {
        private class Command : ICommand
        {
            private readonly Action _execute;
            private readonly Func<bool> _canExecute;

            public Command(Action execute, Func<bool> canExecute)
            {
                _execute = execute;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add => CommandManager.RequerySuggested += value;
                remove => CommandManager.RequerySuggested -= value;
            }

            public bool CanExecute(object parameter) => _canExecute();

            public void Execute(object parameter) => _execute();
        }

        internal DiagramCommands(UndoManager undoManager)
        {
            Undo = new Command(undoManager.Undo, undoManager.CanUndo);
            Redo = new Command(undoManager.Redo, undoManager.CanRedo);
        }

        public ICommand Undo { get; }
        public ICommand Redo { get; }
    }

    public class DiagramControl : ScrollViewer
    {
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register(nameof(PageSize), typeof(Size), typeof(DiagramControl),
                new PropertyMetadata(new Size(), (d, e) =>
                {
                    var canvas = ((DiagramControl)d)._canvas;
                    canvas.Width = ((Size)e.NewValue).Width;
                    canvas.Height = ((Size)e.NewValue).Height;
                }));

        private const double ResizeCorner = 8;
        private readonly Canvas _canvas = new Canvas { Background = Brushes.White, ClipToBounds = true, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        private readonly List<DiagramItem> _selectedItems = new List<DiagramItem>();
        private DiagramItem _dragged;
        private Point _dragStart;
        private Point _startPosition;
        private Size _startSize;
        private bool _resizing;

        public DiagramControl()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            Background = Brushes.LightGray;
            Content = _canvas;
            UndoManager = new UndoManager();
            Commands = new DiagramCommands(UndoManager);
            Items.CollectionChanged += (s, e) =>
            {
                foreach (DiagramItem item in e.OldItems ?? new DiagramItem[0])
                {
                    _canvas.Children.Remove(item);
                }
                foreach (DiagramItem item in e.NewItems ?? new DiagramItem[0])
                {
                    _canvas.Children.Add(item);
                }
                SelectItems(_selectedItems.Where(Items.Contains).ToList());
            };
            Items.Cleared += removed => removed.ForEach(_canvas.Children.Remove);
            _canvas.MouseLeftButtonDown += Canvas_MouseLeftButtonDown;
            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseLeftButtonUp += Canvas_MouseLeftButtonUp;
        }

        public event EventHandler<DiagramSelectionChangedEventArgs> SelectionChanged;

        public DiagramItemCollection Items { get; } = new DiagramItemCollection();

        public IEnumerable<DiagramItem> SelectedItems => _selectedItems;

        public UndoManager UndoManager { get; }

        public DiagramCommands Commands { get; }

        /// <summary>
        /// Only stored and never read: sizes and positions stay in device-independent pixels,
        /// whereas DevExpress uses the unit for its rulers and measurements.
        /// </summary>
        public MeasureUnits MeasureUnit { get; set; }

        public Size PageSize
        {
            get => (Size)GetValue(PageSizeProperty);
            set => SetValue(PageSizeProperty, value);
        }

        public DiagramControl RootItem() => this;

        public void ExecuteInTransaction(Action<ITransaction> execute)
        {
            UndoManager.Execute(execute);
        }

        public void SelectItem(DiagramItem item, ModifySelectionMode modifySelectionMode)
        {
            SelectItems(new List<DiagramItem> { item });
        }

        private void SelectItems(List<DiagramItem> items)
        {
            if (items.SequenceEqual(_selectedItems))
            {
                return;
            }
            // Selection is drawn through the items' own BorderBrush, set locally on select and
            // cleared on deselect, which also drops a BorderBrush the item had set locally;
            // DevExpress marks the selection with its own frame and leaves the item's properties
            // alone.
            _selectedItems.ForEach(i => i.ClearValue(BorderBrushProperty));
            _selectedItems.Clear();
            _selectedItems.AddRange(items);
            _selectedItems.ForEach(i => i.BorderBrush = Brushes.DodgerBlue);
            SelectionChanged?.Invoke(this, new DiagramSelectionChangedEventArgs());
        }

        /// <summary>
        /// Delete removes the selected items in one transaction.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key != Key.Delete)
            {
                return;
            }

            var items = _selectedItems.ToList();
            ExecuteInTransaction(t => items.ForEach(item =>
            {
                Action remove = () => Items.Remove(item);
                remove();
                t.AddAction(remove, () => Items.Add(item));
            }));
        }

        /// <summary>
        /// Focus is taken first, so an edited text box writes back before the selection changes.
        /// </summary>
        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Focus();
            var item = e.Source as DiagramItem;
            // A click always replaces the selection with the clicked item or with nothing; there
            // is no adding with Ctrl and no selecting by dragging a rectangle, as DevExpress
            // offers.
            SelectItems(item == null ? new List<DiagramItem>() : new List<DiagramItem> { item });
            if (item == null)
            {
                return;
            }

            _dragged = item;
            _dragStart = e.GetPosition(_canvas);
            _startPosition = item.Position;
            _startSize = new Size(item.Width, item.Height);
            var inItem = e.GetPosition(item);
            // Only a square of 8 by 8 pixels at the lower right corner resizes, e.g. on a 100 by
            // 50 item a press with X above 92 and Y above 42; DevExpress shows resize handles on
            // all sides.
            _resizing = inItem.X > item.ActualWidth - ResizeCorner && inItem.Y > item.ActualHeight - ResizeCorner;
            _canvas.CaptureMouse();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragged == null)
            {
                return;
            }

            var delta = e.GetPosition(_canvas) - _dragStart;
            if (_resizing)
            {
                _dragged.Width = Math.Max(ResizeCorner, _startSize.Width + delta.X);
                _dragged.Height = Math.Max(ResizeCorner, _startSize.Height + delta.Y);
            }
            else
            {
                // The item follows the mouse exactly, with no snapping to the grid, which
                // DevExpress does by default.
                _dragged.Position = _startPosition + delta;
            }
        }

        /// <summary>
        /// The finished drag becomes one transaction, from the values before it to those after.
        /// </summary>
        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragged == null)
            {
                return;
            }

            var item = _dragged;
            _dragged = null;
            _canvas.ReleaseMouseCapture();
            var position = item.Position;
            var size = new Size(item.Width, item.Height);
            if (position == _startPosition && size == _startSize)
            {
                return;
            }

            var properties = TypeDescriptor.GetProperties(item);
            item.Position = _startPosition;
            item.Width = _startSize.Width;
            item.Height = _startSize.Height;
            ExecuteInTransaction(t =>
            {
                DiagramPropertyActions.SetItemProperty(t, item, position, properties[nameof(DiagramItem.Position)]);
                DiagramPropertyActions.SetItemProperty(t, item, size.Width, properties[nameof(Width)]);
                DiagramPropertyActions.SetItemProperty(t, item, size.Height, properties[nameof(Height)]);
            });
        }
    }
}
