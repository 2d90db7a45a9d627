using System;
using System.Windows;
using System.Windows.Threading;

namespace Common_WPF_GUI_Controls
{
    public static class UIElementExtensions
    {
        /// <summary>
        /// Lets the dispatcher render pending changes of the element now, while the caller still
        /// holds the UI thread.
        /// </summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }
    }
}
