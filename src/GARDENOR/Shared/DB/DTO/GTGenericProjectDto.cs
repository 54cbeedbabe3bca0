/*
 * Abstract base for project DTOs that holds the display name, hidden and locked flags, id and
 * name. Subclasses expose these under their own property names and implement Clone.
 */
using Shared.Enums.ELROTRA;
using System;

namespace GARDENOR.Shared.DB.DTO
{
    public abstract class GTGenericProjectDto : global::Shared.DApp.IJalleMexConfiguration, ICloneable
    {
        public string DisplayName
        {
            get;
            set;
        }

        public GTYesNo IsHidden
        {
            get;
            set;
        }

        public GTYesNo IsLocked
        {
            get;
            set;
        }

        public long ProjectId
        {
            get;
            set;
        }

        public string ProjectName
        {
            get;
            set;
        }

        public abstract object Clone();
    }
}
