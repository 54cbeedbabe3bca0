/*
 * Writes an embedded byte array to a file in a folder, rewriting the file only when its SHA-256
 * hash differs. It can then check the file's signing certificate. The hash comparison keeps an
 * identical existing file untouched, and a failed signature read is turned into an exception.
 */
using NLog;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace GARDENOR.Shared.Util
{
    public static class GTResourceExtractor
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static bool Extract(byte[] resource, string dllPath, string filename, bool checkSig)
        {
            var isExtracted = false;
            var path = Path.Combine(dllPath, filename);
            // Both hashes become uppercase hex with the dashes removed, so they can be compared as
            // plain strings.
            using (var sha = new SHA256CryptoServiceProvider())
            {
                // file is embedded
                string inShaString = BitConverter.ToString(sha.ComputeHash(resource)).Replace("-", string.Empty);
                // This must run before the write. It does nothing if the folder already exists.
                Directory.CreateDirectory(dllPath);

                if (File.Exists(path))
                {
                    byte[] cmpFile = File.ReadAllBytes(path);
                    string cmpShaString = BitConverter.ToString(sha.ComputeHash(cmpFile)).Replace("-", string.Empty);

                    // A true result means the file on disk is byte-identical by hash, so the write
                    // below is skipped.
                    isExtracted = (inShaString == cmpShaString);
                }

                // A missing or different file is overwritten with the resource bytes.
                if (!isExtracted)
                    File.WriteAllBytes(path, resource);
            }
            if (checkSig)
            {
                try
                {
                    // CreateFromSignedFile reads the signer certificate from the file, and an
                    // unsigned file throws here.
                    var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));

                    // Verify can return false without throwing; the extracted file still stays on
                    // disk.
                    return certificate.Verify();
                }
                catch
                {
                    // Any exception in the check is logged and replaced, so the original exception
                    // detail is lost to callers.
                    Logger.Info(path + " is not verified!. Aborting.");
                    throw new AccessViolationException("dll is corrupt.");
                }
            }
            else
                return true;
        }
    }
}
