/*
 * A data transfer object holding one project's name, comment, lock and group-control flags, type,
 * id, and owning group id and name. The constructor fills every property except IsSelected and
 * Tag. The NotifyPropertyChanged aspect adds change notification on top of the bindable base
 * class.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.Generic;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSimpleProjectDto : GTBindableBaseNoValidation
    {
        public GTSimpleProjectDto(string name, string comment, bool locked, bool groupControl, JalleMexType projectType, long id, long groupId, string groupName)
        {
            Name = name;
            Comment = comment;
            Locked = locked;
            GroupControl = groupControl;
            ProjectType = projectType;
            Id = id;
            GroupId = groupId;
            GroupName = groupName;
        }

        public string Comment { get; set; }

        public bool GroupControl { get; set; }

        public long GroupId { get; set; }

        public string GroupName { get; set; }

        public long Id { get; set; }

        /// <summary>
        /// The constructor does not set this, so it starts false.
        /// </summary>
        public bool IsSelected { get; set; }

        public bool Locked { get; set; }

        public string Name { get; set; }

        public JalleMexType ProjectType { get; set; }

        /// <summary>
        /// The constructor does not set this, so it starts null.
        /// </summary>
        public string Tag { get; set; }
    }
}
