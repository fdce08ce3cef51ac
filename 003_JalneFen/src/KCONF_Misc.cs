using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Net.NetworkInformation;


/// <summary>
/// SecretProtector.cs — credential protection for the config file
/// </summary>
namespace JalneFen
{
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Protects small secrets (MQTT password) with Windows DPAPI, scoped to the
    /// current Windows user. This means only the same Windows user that saved the
    /// setting can decrypt it; a different user on the same machine, or the same
    /// user on a different machine, cannot.
    ///
    /// This is NOT a substitute for a proper key vault. A motivated attacker with
    /// the user's Windows credentials can still decrypt (DPAPI is a convenience
    /// layer, not key management). But it prevents passwords from sitting in
    /// plaintext in a config file that might be copied, emailed, or backed up.
    ///
    /// Format of the stored value:  "dpapi:<base64-of-encrypted-bytes>"
    /// Values that are not in that format are returned as-is on Unprotect,
    /// so old installs with plaintext values keep working.
    /// </summary>
    internal static class SecretProtector
    {
        private const string Prefix = "dpapi:";

        /// <summary>
        /// Null and empty input both return an empty string and never an encrypted blob, so an
        /// empty password is stored as empty.
        /// </summary>
        public static string? Protect(string? plain)
        {
            if (string.IsNullOrEmpty(plain)) return "";
            try
            {
                var bytes = ProtectedData.Protect(
                    Encoding.UTF8.GetBytes(plain),
                    optionalEntropy: null,
                    scope: DataProtectionScope.CurrentUser);

                return Prefix + Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                // If DPAPI isn't available for any reason, fall back to stored
                // plaintext rather than blocking save. Never throws.
                return plain;
            }
        }

        public static string? Unprotect(string? stored)
        {
            if (string.IsNullOrEmpty(stored)) return "";
            // The comparison is ordinal, so the prefix must match exactly, including its lower
            // case.
            if (!stored.StartsWith(Prefix, StringComparison.Ordinal))
                return stored; // legacy plaintext — return as-is

            try
            {
                // The Base64 decode happens inside the try block, so a malformed Base64 payload
                // also results in an empty string.
                var bytes = ProtectedData.Unprotect(
                    Convert.FromBase64String(stored.Substring(Prefix.Length)),
                    optionalEntropy: null,
                    scope: DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {
                // Different user, corrupt blob, or DPAPI unavailable → treat as
                // no credential.
                return "";
            }
        }
    }
}
namespace JalneFen
{
    public class SettingsService : EvtenexConf.Core.ISettingsService
    {
        public string UserLanguage
        {
            // A KCONF_LANG environment variable overrides the saved language; the setter writes
            // the setting and saves it, but the getter ignores the setting while that variable is
            // present.
            get => Environment.GetEnvironmentVariable("KCONF_LANG") ?? Properties.Settings.Default.UserLanguage;
            set { Properties.Settings.Default.UserLanguage = value; Properties.Settings.Default.Save(); }
        }
    }
}
