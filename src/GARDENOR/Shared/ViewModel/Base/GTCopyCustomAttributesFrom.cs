using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PostSharp.Aspects;
using PostSharp.Reflection;

namespace GARDENOR.Shared.ViewModel.Base
{
    /// <summary>
    /// postsharp aspect to make it possible to copy custom attribute from one class into a clone, e. g.
    /// used for regenerating WPF-UI design-time viewmodels - let them hold the custom validation attributes from base viewmodels
    /// </summary>
    public class GTCopyCustomAttributesFrom : TypeLevelAspect, IAspectProvider
    {
        private readonly System.Type sourceType;

        public GTCopyCustomAttributesFrom(System.Type srcType)
        {
            this.sourceType = srcType;
        }

        /// <summary>
        /// For each public property of the target type, every custom attribute on the same-named
        /// property of sourceType is copied. Target properties without such a source property are
        /// skipped, and the property type is not compared.
        /// </summary>
        public IEnumerable<AspectInstance> ProvideAspects(object targetElement)
        {
            var targetClassType = (System.Type)targetElement;

            foreach (var targetPropertyInfo in targetClassType.GetProperties())
            {
                var sourcePropertyInfo = sourceType.GetProperty(targetPropertyInfo.Name);

                if (sourcePropertyInfo == null)
                {
                    continue;
                }

                foreach (var customAttributeData in sourcePropertyInfo.GetCustomAttributesData())
                {
                    // ObjectConstruction rebuilds the attribute from its recorded constructor and
                    // named arguments, so the copy carries the same values as the source.
                    var aspect = new CustomAttributeIntroductionAspect(new ObjectConstruction(customAttributeData));
                    yield return new AspectInstance(targetPropertyInfo, aspect);
                }
            }
        }
    }
}
