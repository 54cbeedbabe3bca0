/*
 * An empty observable collection of JalleMexGroup, adding no members.
 */
using System.Collections.ObjectModel;
using Shared.DApp.Generic;

namespace GARDENOR.ViewModel
{
    public class GTGroupViewModel : ObservableCollection<JalleMexGroup>
    {
    }

}
