/*
 * Holds tag settings that can each be enabled or marked custom, keyed by tag text with case
 * ignored. GTTaggedConfig compares and hashes only its tag. GTTagList adds a tag only when no
 * entry already matches it regardless of case, so "Foo" and "FOO" end up as one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.ViewModel;

namespace CreoApp.DApp.Creo
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed partial class GTTaggedConfig : GTBindableBaseNoValidation
    {
        private readonly String _tag;

        public GTTaggedConfig(string tag)
        {
            _tag = tag;
        }
        public Boolean Custom { get; set; }

        public Boolean Enabled { get; set; }

        public String Tag => _tag;

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type must match before the cast, so the private overload only ever
            // receives a GTTaggedConfig; Custom and Enabled play no part in equality.
            return obj.GetType() == GetType() && Equals((GTTaggedConfig)obj);
        }

        private Boolean Equals(GTTaggedConfig other)
        {
            return String.Equals(_tag, other._tag, StringComparison.OrdinalIgnoreCase);
        }

        public override Int32 GetHashCode()
        {
            // Hashing uses the same ordinal case-insensitive rule as Equals, so equal tags give
            // equal hashes; a null tag hashes to 0.
            return _tag != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(_tag) : 0;
        }
    }

    public class GTTagList : ObservableCollection<GTTaggedConfig>
    {
        public void Add(String tag)
        {
            // The duplicate check runs first and matches case-insensitively against the existing
            // tags.
            if (!Contains(tag) && !tag.IsEmpty())
            {
                base.Add(new GTTaggedConfig(tag));
            }
        }

        public void AddRange(IEnumerable<String> tags)
        {
            foreach (String tag in tags)
            {
                Add(tag);
            }
        }

        public Boolean IsEnabled(String x)
        {
            try
            {
                // First throws when no tag matches, and the catch turns that into false, so an
                // unknown tag reads as disabled.
                return this.First(y => String.Equals(x, y.Tag, StringComparison.OrdinalIgnoreCase)).Enabled;
            }
            catch
            {
                return false;
            }
        }

        internal Boolean Contains(String x)
        {
            return Enumerable.Any<GTTaggedConfig>(this, taggedConfig => String.Equals(x, taggedConfig.Tag, StringComparison.OrdinalIgnoreCase));
        }
    }
}
