using System;
using System.Management;

using Microsoft.Win32;

namespace SIGMAlicServer
{
    /// <summary>
    /// Предоставляет функциональность для проверки состояния UEFI Secure Boot.
    /// </summary>
    public static class SecureBootChecker
    {
        /// <summary>
        /// Проверяет, включен ли Secure Boot в UEFI.
        /// </summary>
        /// <returns>
        /// <c>true</c>, если Secure Boot включен и работает; <c>false</c> в остальных случаях.
        /// </returns>
        /// <remarks>
        /// Метод использует WMI как основной способ проверки, с fallback на реестр.
        /// </remarks>
        public static bool IsSecureBootEnabled()
        {
            // A null result means WMI gave no answer, so the registry is consulted. A definite
            // false from WMI is final and the registry is not read.
            bool? result = CheckViaWMI();
            if (result.HasValue)
            {
                return result.Value;
            }

            return CheckViaRegistry();
        }

        /// <summary>
        /// Выполняет проверку Secure Boot через WMI (Windows Management Instrumentation).
        /// </summary>
        /// <returns>
        /// <c>true</c> или <c>false</c> при успешной проверке,
        /// <c>null</c> если WMI недоступен или произошла ошибка.
        /// </returns>
        private static bool? CheckViaWMI()
        {
            // Every failure, including a value that Convert.ToInt32 cannot convert, ends in the
            // catches below and yields null rather than false.
            try
            {
                const string wmiScope = @"root\Microsoft\Windows\DeviceGuard";
                const string wmiQuery = "SELECT SecurityServicesConfigured, SecurityServicesRunning FROM Win32_DeviceGuard";

                using (var searcher = new ManagementObjectSearcher(wmiScope, wmiQuery))
                {
                    // Instances where either property is null are skipped. The first instance that
                    // has both values decides the result.
                    foreach (ManagementObject device in searcher.Get())
                    {
                        object configured = device["SecurityServicesConfigured"];
                        object running = device["SecurityServicesRunning"];

                        if (configured != null && running != null)
                        {
                            int configFlags = Convert.ToInt32(configured);
                            int runningFlags = Convert.ToInt32(running);

                            // Bit 0x1 must be set in both masks. For example, configured 0x1 and
                            // running 0x0 gives false.
                            bool secureBootConfigured = (configFlags & 0x1) != 0;
                            bool secureBootRunning = (runningFlags & 0x1) != 0;

                            return secureBootConfigured && secureBootRunning;
                        }
                    }
                }
            }
            catch (ManagementException)
            {
                // Ошибка WMI - вернуть null для использования fallback метода
            }
            catch (UnauthorizedAccessException)
            {
                // Нет прав доступа к WMI - вернуть null
            }
            catch
            {
                // Скрываем прочие исключения
            }

            // Reached when no instance had both values, or when the query failed.
            return null;
        }

        /// <summary>
        /// Выполняет проверку Secure Boot через реестр Windows.
        /// </summary>
        /// <returns>
        /// <c>true</c> если Secure Boot включен, <c>false</c> в остальных случаях.
        /// </returns>
        private static bool CheckViaRegistry()
        {
            try
            {
                const string registryKey = @"SYSTEM\CurrentControlSet\Control\SecureBoot\State";

                // A missing key gives a null key, which is treated as disabled.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey))
                {
                    if (key != null)
                    {
                        object value = key.GetValue("UEFISecureBootEnabled");
                        // Only the value 1 counts. A missing value, 0, or any other number gives
                        // false.
                        return value != null && Convert.ToInt32(value) == 1;
                    }
                }
            }
            catch
            {
                // Скрываем исключения реестра
            }

            return false;
        }
    }
}
