using System;
using Shared.Util;

namespace GARDENOR.Comm
{
    /// <summary>
    /// Addresses and the token of the instances of this program that talk over named pipes: one
    /// per Windows user (no login changes it), installation and role (starter or configurator).
    /// </summary>
    public static class GTCommUtil
    {
        /// <summary>
        /// What an instance sends with each call, so that only the same user's instances of the
        /// same installation answer each other, whoever logged in.
        /// </summary>
        public static string GenerateToken() => Environment.UserName + "@" + Environment.MachineName + "/" + GTAppUtil.GetAppSystem();

        public static string GenerateMainAddress(string role) =>
            $"net.pipe://localhost/GARDENOR/{Uri.EscapeDataString(GTAppUtil.GetAppSystem())}/{Uri.EscapeDataString(Environment.UserName)}/{role}";

        /// <summary>
        /// A new address for a satellite of the instance that the token names.
        /// </summary>
        public static string GenerateNamedPipe(string token) =>
            $"net.pipe://localhost/GARDENOR/satellite/{Uri.EscapeDataString(token)}/{Guid.NewGuid():N}";
    }
}
