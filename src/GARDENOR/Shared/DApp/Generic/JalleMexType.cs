/*
 * Numbers each project kind from 0 to 6 and tags it through a JalleMexType attribute with its
 * project class. Because the numbers are explicit, values stay fixed if members are reordered.
 */
using System;
using GARDENOR.Core.DApp.AutoCad;
using GARDENOR.Core.DApp.CedDrafting;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.FreeStyle;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Core.DApp.SolidWorks;

namespace GARDENOR.Shared.DApp.Generic
{
    public enum JalleMexType
    {
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTCreoProject))] Creo = 0,
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTFreeStyleProject))] FreeStyle = 1,
        /// <summary>
        /// Tagged with typeof(Object), so code that reads the attribute gets no project class for
        /// AutoProject.
        /// </summary>
        [global::Shared.Enums.Attributes.JalleMexType(typeof(Object))] AutoProject = 2,
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTModelingProject))] Modeling = 3,
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTSolidWorksProject))] SolidWorks =4,
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTInventorProject))] Inventor = 5,
        [global::Shared.Enums.Attributes.JalleMexType(typeof(GTAutoCadProject))] AutoCad = 6,
    }
}
