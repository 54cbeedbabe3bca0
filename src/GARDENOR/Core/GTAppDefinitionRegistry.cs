/*
 * A single shared registry that groups application definitions by their concrete runtime type and
 * answers lookups by name, version and release. StoreDefinition fills one list per type. The
 * type-scoped queries read that one list, while the name-only queries go through FindByFunction,
 * which scans every list. Ordering relies on each definition's GetComparableRelease and
 * GetComparableVersion. An unknown type gives null or an empty list rather than an exception.
 */
using Shared.DApp.Generic;
using Shared.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Core
{
    internal class GTAppDefinitionRegistry
    {
        /// <summary>
        /// Created eagerly and returned by GetRegistry; the constructor is private, so every caller
        /// shares this one store.
        /// </summary>
        private static readonly GTAppDefinitionRegistry Instance = new GTAppDefinitionRegistry();

        /// <summary>
        /// Maps each definition's concrete runtime type to its list; lists are created lazily by
        /// StoreDefinition and never removed here.
        /// </summary>
        private readonly Dictionary<Type, List<IGTAppDefinition>>
            _definitionStore;

        private GTAppDefinitionRegistry()
        {
            _definitionStore = new Dictionary<Type, List<IGTAppDefinition>>();
        }

        /// <summary>
        /// True when any stored definition in any list is an instance of t, so a base or interface
        /// type also matches derived definitions; an exception while checking one list is swallowed
        /// and the scan goes on.
        /// </summary>
        public bool Contains(Type t)
        {
            foreach (var i in _definitionStore.Keys)
            {
                try
                {
                    if (_definitionStore[i]
                        .Exists(t.IsInstanceOfType)) return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Compares names ignoring case across all types, unlike the type-scoped overload below,
        /// which needs an exact, case-sensitive match.
        /// </summary>
        public List<IGTAppDefinition> GetAllByName(string productName)
        {
            return FindByFunction(x => string.Equals(x.GetName(), productName, StringComparison.OrdinalIgnoreCase));
        }

        public List<IGTAppDefinition> GetAllByName(Type type, string productName)
        {
            return
                !_definitionStore.ContainsKey(type)
                    ? new List<IGTAppDefinition>()
                    : _definitionStore[type].Where(x => x.GetName() == productName).ToList();
        }

        public IGTAppDefinition GetAllByTypeAndVersion(Type type, string version)
        {
            return
                !_definitionStore.ContainsKey(type)
                    ? null
                    : _definitionStore[type].Find(x => x.GetVersion() == version);
        }

        public IGTAppDefinition GetHighestBetweenByNameAndRelease(Type type, string productName, string lowest,
            string highest)
        {
            return
                !_definitionStore.ContainsKey(type)
                    ? null
                    : _definitionStore[type].Where(x =>
                            x.GetName() == productName && x.IsHigherThan(lowest) &&
                            x.IsLowerThan(highest))
                        .OrderByDescending(x => x.GetComparableVersion())
                        .FirstOrDefault();
        }

        /// <summary>
        /// Sorts ascending by release, then by version within a release, and takes the last, so the
        /// highest release wins before version is considered; ties keep scan order, so the later
        /// one is returned.
        /// </summary>
        public IGTAppDefinition GetHighestByName(string productName)
        {
            return FindByFunction(x => x.GetName() == productName).OrderBy(x => x.GetComparableRelease())
                .ThenBy(x => x.GetComparableVersion())
                .LastOrDefault();
        }

        /// <summary>
        /// Within one type this orders by comparable version only and ignores release, returning
        /// the first after a descending sort, or null.
        /// </summary>
        public IGTAppDefinition GetHighestByNameAndRelease(Type type, string productName)
        {
            return
                !_definitionStore.ContainsKey(type)
                    ? null
                    : _definitionStore[type].Where(x => x.GetName() == productName)
                        .OrderByDescending(x => x.GetComparableVersion())
                        .FirstOrDefault();
        }

        public IGTAppDefinition GetLowestByName(string productName)
        {
            // Sorting ascending and taking the first element gives the lowest release.
            return FindByFunction(x => x.GetName() == productName).OrderBy(x => x.GetComparableRelease())
                .ThenBy(x => x.GetComparableVersion()).FirstOrDefault();
        }

        /// <summary>
        /// Sorting by version descending and taking the last element yields the lowest version.
        /// </summary>
        public IGTAppDefinition GetLowestByNameAndRelease(Type type, string productName)
        {
            return
                !_definitionStore.ContainsKey(type)
                    ? null
                    : _definitionStore[type].Where(x => x.GetName() == productName)
                        .OrderByDescending(x => x.GetComparableVersion()).LastOrDefault();
        }

        public static GTAppDefinitionRegistry GetRegistry()
        {
            return Instance;
        }

        /// <summary>
        /// When lowerBound is null, empty, "0" or "highest" in any case, both bounds are ignored
        /// and every version of the product in that type is returned, highest first; e.g. "Highest"
        /// lowers to "highest" and yields the full list.
        /// </summary>
        public List<string> GetVersionRange(Type type, string productName, string lowerBound, string upperBound)
        {
            if ((lowerBound?.IsEmpty() ?? true) || lowerBound.ToLower() == "highest" ||
                lowerBound == "0")
                return
                    !_definitionStore.ContainsKey(type)
                        ? new List<string>()
                        : _definitionStore[type].Where(x =>
                                x.GetName() == productName)
                            .OrderByDescending(x => x.GetComparableVersion())
                            .Select(x => x.GetVersion()).ToList();

            return
                !_definitionStore.ContainsKey(type)
                    ? new List<string>()
                    : _definitionStore[type].Where(x =>
                            x.GetName() == productName && x.IsHigherThan(lowerBound) &&
                            x.IsLowerThan(upperBound))
                        .OrderByDescending(x => x.GetComparableVersion()).Select(x => x.GetVersion()).ToList();
        }

        /// <summary>
        /// Files each definition under def.GetType(), so lookups must pass that exact type; a
        /// definition whose comparable release equals one already in its list is dropped, keeping
        /// the first stored.
        /// </summary>
        public void StoreDefinition(IEnumerable<IGTAppDefinition> definitions)
        {
            foreach (var def in definitions)
            {
                if (!_definitionStore.ContainsKey(def.GetType())) _definitionStore[def.GetType()] = new List<IGTAppDefinition>();
                if (_definitionStore[def.GetType()].All(x => x.GetComparableRelease() != def.GetComparableRelease()))
                    _definitionStore[def.GetType()].Add(def);
            }
        }

        private List<IGTAppDefinition> FindByFunction(Func<IGTAppDefinition, bool> f)
        {
            var res = new List<IGTAppDefinition>();
            foreach (var t in _definitionStore.Keys)
            {
                res.AddRange(_definitionStore[t].Where(f));
            }

            return res;
        }
    }
}
