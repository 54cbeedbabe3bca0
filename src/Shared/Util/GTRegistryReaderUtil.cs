using System;
using Microsoft.Win32;

namespace Shared.Util
{
    /// <summary>
    /// Reads the Windows registry: the installations of the CAD programs and the user's settings
    /// of them. A key that does not exist gives null.
    /// </summary>
    public static class GTRegistryReaderUtil
    {
        /// <summary>
        /// A key of HKEY_LOCAL_MACHINE, in the 64-bit view on a 64-bit Windows.
        /// </summary>
        public static RegistryKey ReadLocalMachine(this string subKey) =>
            Open(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default, subKey);

        /// <summary>
        /// A key of HKEY_LOCAL_MACHINE in the view of 32-bit programs.
        /// </summary>
        public static RegistryKey Read32BitHiveLocalMachine(string subKey) => Open(RegistryHive.LocalMachine, RegistryView.Registry32, subKey);

        public static RegistryKey ReadCurrentUser(string subKey) => Open(RegistryHive.CurrentUser, RegistryView.Default, subKey);

        /// <summary>
        /// A value of a key given by its full name ("HKEY_LOCAL_MACHINE\..."), as text; null when
        /// there is none.
        /// </summary>
        public static string GetKeyValue(string keyName, string valueName) => Registry.GetValue(keyName, valueName, null)?.ToString();

        /// <summary>
        /// Deletes a key of HKEY_CURRENT_USER below the parent key, with all it holds.
        /// </summary>
        public static void DeleteUserKey(string parentKey, string subKey)
        {
            using (var parent = Registry.CurrentUser.OpenSubKey(parentKey, true))
            {
                parent?.DeleteSubKeyTree(subKey, false);
            }
        }

        /// <summary>
        /// Copies a key of HKEY_CURRENT_USER below the parent key, with all it holds, to a key of
        /// the new name beside it; a key of that name is replaced, so none of its values stay.
        /// </summary>
        public static void CopyRegKey(string parentKey, string sourceKey, string targetKey)
        {
            using (var parent = Registry.CurrentUser.OpenSubKey(parentKey, true))
            using (var source = parent?.OpenSubKey(sourceKey))
            {
                if (source == null)
                {
                    throw new ArgumentException($"Registry key {parentKey}\\{sourceKey} not found");
                }

                parent.DeleteSubKeyTree(targetKey, false);
                using (var target = parent.CreateSubKey(targetKey))
                {
                    CopyKey(source, target);
                }
            }
        }

        private static void CopyKey(RegistryKey source, RegistryKey target)
        {
            foreach (var name in source.GetValueNames())
            {
                target.SetValue(name, source.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), source.GetValueKind(name));
            }

            foreach (var name in source.GetSubKeyNames())
            {
                using (var sourceSub = source.OpenSubKey(name))
                using (var targetSub = target.CreateSubKey(name))
                {
                    CopyKey(sourceSub, targetSub);
                }
            }
        }

        private static RegistryKey Open(RegistryHive hive, RegistryView view, string subKey)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, view))
            {
                return baseKey.OpenSubKey(subKey?.TrimEnd('\\') ?? string.Empty);
            }
        }
    }
}
