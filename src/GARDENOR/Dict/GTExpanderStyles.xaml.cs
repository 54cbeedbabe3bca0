/*
 * Handles an Expander's collapse and expand events by sending a section-closed or section-expanded
 * message through GTMessenger, keyed by the Expander's Tag text. Senders that are not Expanders,
 * and Expanders with no Tag, send nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Shared.Messages.Impl;

namespace GARDENOR.Dict;

public partial class GTExpanderStyles
{
    protected void OnCollapsed(object sender, RoutedEventArgs e)
    {
        if (!(sender is Expander s)) return;
        if (s.Tag == null) return;
        GTMessenger.Send(new GARDENOR.Messages.GTSectionClosed(s.Tag.ToString()));
    }

    protected void OnExpanded(object sender, RoutedEventArgs e)
    {
        if (!(sender is Expander s)) return;
        if (s.Tag == null) return;
        GTMessenger.Send(new GARDENOR.Messages.GTSectionExpanded(s.Tag.ToString()));
    }
}
