/*
 * Reports whether Secure Boot is on by asking WMI first and using the registry only when WMI gives
 * no answer. The WMI check returns a nullable result, so "unavailable" (null) stays separate from
 * "off" (false). Both checks swallow every exception: the WMI check then yields null and the
 * registry check yields false.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace norteNo
{
    public static class SecureBootChecker
    {
        /// <summary>
        /// Checks if Secure Boot is enabled.
        /// </summary>
        /// <returns>true if Secure Boot is enabled; false otherwise.</returns>
        public static bool IsSecureBootEnabled()
        {
            // WMI DeviceGuard
            bool? wmiResult = CheckViaWMI();
            // A false from WMI is final; only null, meaning no usable DeviceGuard instance or an
            // error, reaches the registry check.
            if (wmiResult.HasValue)
                return wmiResult.Value;

            // Fallback: Registry
            return CheckViaRegistry();
        }

        private static bool? CheckViaWMI()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(
                    @"root\Microsoft\Windows\DeviceGuard",
                    "SELECT SecurityServicesConfigured, SecurityServicesRunning FROM Win32_DeviceGuard"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        var configuredObj = obj["SecurityServicesConfigured"];
                        var runningObj = obj["SecurityServicesRunning"];

                        // Instances that lack either property are skipped, and the first instance
                        // that has both decides the result.
                        if (configuredObj != null && runningObj != null)
                        {
                            int configured = Convert.ToInt32(configuredObj);
                            int running = Convert.ToInt32(runningObj);

                            // Only bit 0 of each bitmask is tested, and the result is true only
                            // when that bit is set in both values; e.g. configured 3 and running 1
                            // gives true, while configured 1 and running 2 gives false.
                            bool configuredFlag = (configured & 1) == 1;
                            bool runningFlag = (running & 1) == 1;

                            return configuredFlag && runningFlag;
                        }
                    }
                }
            }
            catch (ManagementException) { /* namespace not available */ }
            catch (UnauthorizedAccessException) { /* WMI access denied */ }
            catch { /* other errors */ }

            // Reached when the query returns no instance with both properties, or when it throws.
            return null;
        }

        private static bool CheckViaRegistry()
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SYSTEM\CurrentControlSet\Control\SecureBoot\State"))
                {
                    if (key != null)
                    {
                        var value = key.GetValue("UEFISecureBootEnabled");
                        // A missing value, or any value other than 1, counts as disabled; a value
                        // that cannot be converted throws, and the catch below turns that into
                        // false.
                        return value != null && Convert.ToInt32(value) == 1;
                    }
                }
            }
            catch { /* ignore */ }

            return false;
        }



    }
}
