using System.Windows;
using NGSolutionGlobals;

namespace NGCustomControls
{
    /// <summary>
    /// The routed event by which the program's controls ask for a global action.
    /// </summary>
    public static class NGGlobalActionsRoutedEvents
    {
        public static readonly RoutedEvent NGActionRoutedEvent = EventManager.RegisterRoutedEvent(
            "NGAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGGlobalActionsRoutedEvents));

        /// <summary>
        /// Raises NGActionRoutedEvent from source, asking for action with its data.
        /// </summary>
        public static void RaiseAction(UIElement source, GlobalEnumerations.GlobalActions action, object data)
        {
            NGGlobalActionsRoutedEventArgs args = new NGGlobalActionsRoutedEventArgs();
            args.RoutedEvent = NGActionRoutedEvent;
            args.ConfigMenuAction = action;
            args.DataObject = data;
            source.RaiseEvent(args);
        }
    }

    public class NGGlobalActionsRoutedEventArgs : RoutedEventArgs
    {
        public GlobalEnumerations.GlobalActions ConfigMenuAction { get; set; }
        /// <summary>
        /// The action's data: a FileItem for the recent files, an RSMScanner for a discovered scanner.
        /// </summary>
        public object DataObject { get; set; }
    }
}
