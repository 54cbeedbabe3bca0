using Shared.Enums.Attributes;

namespace Api.Enums.ELROTRA
{
    /// <summary>
    /// The Creo releases that GTValidReleases names; GTDefinition is the definition class of a
    /// release. Releases without one are not recognised.
    /// </summary>
    public enum GTProePathId
    {
        [GTDefinition(typeof(GARDENOR.Core.DApp.Creo.GTCreo2Definition))]
        Creo2,

        [GTDefinition(typeof(GARDENOR.Core.DApp.Creo.GTCreo3Definition))]
        Creo3,

        [GTDefinition(typeof(GARDENOR.Core.DApp.Creo.GTCreo4Definition))]
        Creo4,

        Creo5,

        Creo6,

        Creo7,

        Creo8,

        Creo9,

        Creo10,

        [GTDefinition(typeof(GARDENOR.Core.DApp.Creo.GTCreo10PlusDefinition))]
        Creo10Plus,

        [GTDefinition(typeof(GARDENOR.Core.DApp.Creo.GTCreo11Definition))]
        Creo11
    }
}
