/*
 * Checks a license key against a set of stored 16-byte MD5 digests, binds an accepted key to this
 * machine by XOR with the digest of the machine name, and tracks a trial period in the current
 * user's registry. Initialize turns a key into the machine-bound bytes, and IsLicenseKeyValid
 * reverses the XOR and looks for the digest again. CheckLicense reads those bytes from the
 * "settings" value. GetTrialDays reads, recomputes and rewrites the "RegBinary" value, a Base64 of
 * UTF-16 "ticks:days", and the GetCOM methods expose both values in that same encoding.
 */
namespace ArtStudio.Common
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text;

    internal partial class Protection : Singleton<Protection>
    {
        /// <summary>
        /// Length of an MD5 digest; both digests combined by XOR are this long.
        /// </summary>
        private const int digestSize = 16;

        /// <summary>
        /// Accepted key digests, each compared over digestSize bytes.
        /// </summary>
        private byte[][] KeysHashes;

        private byte[] GetHash(string Data)
        {
            MD5CryptoServiceProvider md = new MD5CryptoServiceProvider();
            return md.ComputeHash(Encoding.UTF8.GetBytes(Data));
        }

        private byte[] GetComputerName()
        {
            return GetHash(System.Environment.MachineName);
        }

        private bool ArraysAreEqual(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length)
                return false;
            for (int i = 0; i < a2.Length; i++)
            {
                if (a1[i] != a2[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the key digest XORed byte by byte with the machine-name digest when it matches
        /// an entry of KeysHashes, else an empty array. Because XOR undoes itself,
        /// IsLicenseKeyValid on a machine with the same name recovers the digest, while another
        /// machine name yields different bytes.
        /// </summary>
        public byte[] Initialize(string LicenseKey)
        {
            byte[] machineKey = GetComputerName();

            // Compute LicenseKey digest
            byte[] licenseDigest = GetHash(LicenseKey);

            // Check key
            List<byte> result = new List<byte>();
            for (int i = 0; i < KeysHashes.Length; i++)
            {
                if (ArraysAreEqual(KeysHashes[i], licenseDigest))
                {
                    for (int j = 0; j < digestSize; j++)
                        result.Add((byte)(licenseDigest[j] ^ machineKey[j]));
                    break;
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Only the first digestSize bytes of data are read; shorter data throws.
        /// </summary>
        public bool IsLicenseKeyValid(byte[] data)
        {
            byte[] machineKey = GetComputerName();
            // Restore license key digest
            byte[] licenseDigest = new byte[digestSize];
            for (int i = 0; i < digestSize; i++)
                licenseDigest[i] = (byte)(data[i] ^ machineKey[i]);

            // Check key
            for (int i = 0; i < KeysHashes.Length; i++)
            {
                bool foundKey = true;
                for (int j = 0; j < digestSize; j++)
                    if (KeysHashes[i][j] != licenseDigest[j])
                    {
                        foundKey = false;
                        break;
                    }

                if (foundKey)
                    return true;
            }
            return false;
        }

        public RegistryKey GetLicenseRegistryKey()
        {
            RegistryKey appKey;

            // Opens the subkey writable, creating it when absent, so GetTrialDays can store
            // RegBinary.
            appKey = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("Mosaicsoft ArtStudio", true);
            if (appKey == null)
                appKey = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Mosaicsoft ArtStudio");
            return appKey;
        }

        public bool CheckLicense()
        {
            RegistryKey appKey = GetLicenseRegistryKey();
            byte[] settings = (byte[])appKey.GetValue("settings");

            return (null != settings && IsLicenseKeyValid(settings));
        }

        public string GetCOMRegData()
        {
            RegistryKey appKey = GetLicenseRegistryKey();
            //With trial license Studio records some data which can be get from COM-application so application
            //has possibility to change user's mind and buy a license key.
            string cmpData = to64(string.Format("{0}:{1}", System.DateTime.Today.Ticks, 7));
            // With no stored RegBinary, returns today's ticks with the full 7 days, in the same
            // encoding.
            return (string)appKey.GetValue("RegBinary", cmpData);
        }

        public string GetCOMLicData()
        {
            RegistryKey appKey = GetLicenseRegistryKey();
            // Missing settings become 16 zero bytes so encoding and validation still run.
            byte[] settings = (byte[])appKey.GetValue("settings", new byte[digestSize]);

            // The flag after the colon is -1 for a valid license and 0 otherwise.
            string retVal = string.Format("{0}:{1}", Convert.ToBase64String(settings),IsLicenseKeyValid(settings) == true ? -1 : 0);
            return to64(retVal);
        }

        //Call this method if trial license used only and in registry data isn't correct.
        //Do not call this method if key is in registry, it can (and must) handle that:)
        public int GetTrialDays()
        {
            int trialdays = 7;
            // A valid license skips all trial bookkeeping and reports 7.
            if (!CheckLicense())
            {
                trialdays = 0;
                RegistryKey appKey = GetLicenseRegistryKey();

                string cmpData = to64(string.Format("{0}:{1}", System.DateTime.Today.Ticks, 7));
                string regval = from64((string)appKey.GetValue("RegBinary", cmpData));
                string[] arr = regval.Split(':');

                if (2 == arr.Length)
                {
                    int arrDays = int.Parse(arr[1]);
                    int lastCheckDiff = (int)System.DateTime.Today.Subtract(new System.DateTime(long.Parse(arr[0]))).TotalDays;
                    // Example: "ticks:5" stored three days ago gives min(5, 7-3) = 4, and after
                    // more than 7 days the result is 0, so days never grow back or go negative.
                    trialdays = Math.Max(Math.Min(arrDays, (int)(7 - lastCheckDiff)), 0);
                }
                else
                {
                    // A value without exactly one colon restarts the trial from today with 7 days.
                    regval = cmpData;
                    arr = regval.Split(':');
                    trialdays = 7;
                }

                SettingsHolder.Instance.RegBinary = arr[0];

                // Keeps the first-check ticks, so elapsed days are always measured from the
                // original date.
                string regs = string.Format("{0}:{1}", arr[0], trialdays);
                appKey.SetValue("RegBinary", to64(regs));
            }

            return trialdays;
        }

        //these are used for COM data encoding
        private string to64(string from)
        {
            // Uses UTF-16 bytes, so from64 must decode with the same encoding.
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(from));
        }

        private string from64(string to)
        {
            return Encoding.Unicode.GetString(Convert.FromBase64String(to));
        }
    }
}
