using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARDENOR.Shared.DApp.Generic;
using NLog;

namespace Shared.Util
{
    /// <summary>
    /// Finds the classes of the program that extend or implement a type: the concrete, non-generic
    /// classes other than attributes (so not the aspects that stand beside the entities), in the
    /// order of their full names.
    /// </summary>
    public static class GTClassUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<Type> GetClassesOfType(Type baseType)
        {
            return LoadableTypes()
                                      .Where(t => Is(t, baseType))
                                      .OrderBy(t => t.FullName, StringComparer.Ordinal);
        }

        /// <summary>
        /// A new instance of every such class that has a constructor without parameters; a class
        /// whose constructor fails is logged and left out.
        /// </summary>
        public static List<T> GetInstancesForType<T>(Type baseType)
        {
            return CreateAll<T>(GetClassesOfType(baseType));
        }

        /// <summary>
        /// A new instance of every project builder marked [JalleMexBuilder].
        /// </summary>
        public static List<T> GetInstancesForProjectBuilder<T>()
        {
            return CreateAll<T>(GetClassesOfType(typeof(T)).Where(t => t.GetCustomAttribute<JalleMexBuilderAttribute>() != null));
        }

        /// <summary>
        /// The types of the program; where some of them can't be loaded (a framework part that is
        /// missing), the others.
        /// </summary>
        internal static IEnumerable<Type> LoadableTypes()
        {
            try
            {
                return typeof(GTClassUtil).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static bool Is(Type t, Type baseType)
        {
            try
            {
                return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                       && !typeof(Attribute).IsAssignableFrom(t) && baseType.IsAssignableFrom(t);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static List<T> CreateAll<T>(IEnumerable<Type> types)
        {
            var list = new List<T>();
            foreach (var type in types.Where(t => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
            {
                try
                {
                    list.Add((T)Activator.CreateInstance(type, true));
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Can not create {0}", type.FullName);
                }
            }

            return list;
        }
    }
}
