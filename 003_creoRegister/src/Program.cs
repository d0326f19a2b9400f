/*
 * Checks that the process runs with administrator rights, then locates a Creo Parametric
 * installation through one of four registry keys under HKLM. From that key it reads the
 * common-files and install directories, then confirms that parametric.exe, vb_api_register.bat and
 * pro_comm_msg.exe exist. It sets the machine-wide PRO_COMM_MSG_EXE and PRO_DIRECTORY variables
 * when they are absent or point at nothing, and then runs the VB API registration batch. Every
 * exit path goes through ExitWait, so the console stays open until a key is pressed.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Principal;

namespace creoRegister
{
    /// <summary>
    /// All state is static, and the only shared field is the silent flag that ExitWait reads.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Stays false throughout the code shown; if set to true, ExitWait would skip both printing
        /// its message and waiting for a key.
        /// </summary>
        static bool bIsSilent = false;

        /// <summary>
        /// Each failed check prints a reason through ExitWait and returns, so later steps run only
        /// when every earlier path or variable has been found.
        /// </summary>
        static void Main(string[] args)
        {
            Console.WriteLine("Автоматическая настройка поддержки интеграции Creo Parametric.");
            Console.WriteLine("DORTANEX Tehnology 2015. \n\n");

            // Является ли текущий пользователь администратором?
            if (IsRunAsAdmin() == false)
            {
                // The admin check comes first because the later writes to machine-level
                // environment variables go to HKLM and are refused without elevation.
                ExitWait("Данную программу необходимо запустить с правами администратора.");
                return;
            }

            // Запрашиваем реестр из под x64\32, чтобы быстрее найти папку установки
            RegistryKey hRegistryOfWid = Registry.LocalMachine.OpenSubKey("SOFTWARE\\PTC\\Creo Parametric");

            // Опробуем через Wow6432Node
            if (hRegistryOfWid == null)
            {
                // The registry keys are tried in a fixed order: the native PTC key, its
                // Wow6432Node mirror, then the "PTC Creo Parametric" name in both places; the
                // first one that opens wins.
                hRegistryOfWid = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\PTC\\Creo Parametric");
            }
            
            // Новый репозиторий
            if (hRegistryOfWid == null)
            {
                hRegistryOfWid = hRegistryOfWid = Registry.LocalMachine.OpenSubKey("SOFTWARE\\PTC\\PTC Creo Parametric");
            }

            if (hRegistryOfWid == null)
            {
                hRegistryOfWid = hRegistryOfWid = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\PTC\\PTC Creo Parametric");
            }
            
            // All four lookups returned null, so no known Creo key exists.
            if (hRegistryOfWid == null)
            {
                ExitWait("Не найдена установленная копия Creo Parametric.");
                return;
            }

            // FindRegValue searches the key and all its subkeys, and returns only a value whose
            // data is an existing directory, or String.Empty.
            String strWidPath = FindRegValue(hRegistryOfWid, "CommonFilesLocation");

            if (strWidPath == String.Empty || false == Directory.Exists(strWidPath))
            {
                ExitWait("Не найдена папка общих файлов Creo.");
                return;
            }

            Console.WriteLine("Папка общих файлов Creo:\n\t"+ strWidPath);

            // Ищем путь к исполняемым файлам Creo Parametric
            String strInstallationDir = FindRegValue(hRegistryOfWid, "InstallDir");
            // For example, InstallDir "C:\Creo\Parametric" becomes "C:\Creo\Parametric\bin", the
            // folder that must hold parametric.exe and the registration batch.
            strInstallationDir += "\\bin";

            if (strInstallationDir == String.Empty || false == Directory.Exists(strInstallationDir))
            {
                ExitWait("Не найдена папка исполняемых файлов Creo Parametric.");
                return;
            }

            Console.WriteLine("Папка исполняемых файлов Creo Parametric:\n\t"+ strInstallationDir);

            String strWidPart = strInstallationDir + "\\parametric.exe";
            if (strWidPart == String.Empty || false == File.Exists(strWidPart))
            {
                ExitWait("Не найден исполняемый файл Creo Parametric (parametric.exe).");
                return;
            }

            Console.WriteLine("Исполняемый файл Creo Parametric:\n\t" + strWidPart);

            // The registration batch sits next to parametric.exe; if it is missing, the installer
            // instructions are printed instead.
            String strVBapiRegPath = strInstallationDir + "\\vb_api_register.bat";

            if (false == File.Exists(strVBapiRegPath))
            {
                VBapiNotFoundWarning();
                ExitWait("");
                return;
            }

            Console.WriteLine("Путь к файлу регистрации VB API для Creo Parametric:\n\t" + strVBapiRegPath);

            // The 32-bit object folder is tried first, then the 64-bit one; the first existing
            // pro_comm_msg.exe is used.
            String strVBapiRegObj = strWidPath + "\\i486_nt\\obj\\pro_comm_msg.exe";
            if (false == File.Exists(strVBapiRegObj))
            {
                strVBapiRegObj = strWidPath + "\\x86e_win64\\obj\\pro_comm_msg.exe";

                if (false == File.Exists(strVBapiRegObj))
                {
                    VBapiNotFoundWarning();
                    ExitWait("");
                    return;
                }
            }

            Console.WriteLine("Путь к файлу COM сервера VB API для Creo Parametric:\n\t" + strVBapiRegObj);

            // Проверяем наличие PRO_COMM_MSG_EXE
            String strDortanexEnvVarValue = Environment.GetEnvironmentVariable("PRO_COMM_MSG_EXE", EnvironmentVariableTarget.Machine);

            // Stored values are wrapped in quotes by RegisterEnvVariable, so quotes are stripped
            // before the existence check; an existing value is kept only if its file exists.
            if (strDortanexEnvVarValue == null || strDortanexEnvVarValue == String.Empty || false == File.Exists(strDortanexEnvVarValue.Replace("\"", "")))
            {
                if (false == RegisterEnvVariable("PRO_COMM_MSG_EXE", strVBapiRegObj))
                {
                    // No ExitWait here, because RegisterEnvVariable has already waited for a key
                    // before returning false.
                    return;
                }
            }
            else
            {
                Console.WriteLine("Найдена переменная окружения PRO_COMM_MSG_EXE.");
            }

            // Проверяем наличие PRO_DIRECTORY
            String strProDirectoryEnvVarValue = Environment.GetEnvironmentVariable("PRO_DIRECTORY", EnvironmentVariableTarget.Machine);

            // Same rule as above, but PRO_DIRECTORY must name an existing directory and is set to
            // the bin folder when it does not.
            if (strProDirectoryEnvVarValue == null || strProDirectoryEnvVarValue == String.Empty || false == Directory.Exists(strProDirectoryEnvVarValue.Replace("\"", "")))
            {
                if (false == RegisterEnvVariable("PRO_DIRECTORY", strInstallationDir))
                {
                    return;
                }
            }
            else
            {
                Console.WriteLine("Найдена переменная окружения PRO_DIRECTORY.");
            }


            // Теперь регистрируем VB API
            try
            {
                Console.WriteLine("Производим регистрацию VB API из пакета Creo Parametric...");
                // Both environment variables are in place before the batch starts; Main blocks on
                // WaitForExit so the success line prints only after the batch ends.
                ProcessStartInfo sProcessInfo = new ProcessStartInfo();
                sProcessInfo.UseShellExecute = true;
                sProcessInfo.FileName = strVBapiRegPath;
                sProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process vbapiRegProcess = Process.Start(sProcessInfo);
                vbapiRegProcess.WaitForExit();
                
            }
            catch (Exception err)
            {
                // Reached when starting or waiting on the batch throws; the batch's own exit code
                // is not read, so only a thrown exception counts as failure here.
                Console.WriteLine("Ошибка при регистрации VB API из пакета Creo Parametric, причина:\n\t" + err.Message);
                ExitWait("");
                return;
            }

            Console.WriteLine("VB API из пакета Creo Parametric успешно зарегестрирован.");

            ExitWait("");
        }

        // Регистрирует переменную окружения
        private static Boolean RegisterEnvVariable(String sVarName, String sPath)
        {
            try
            {
                Console.WriteLine("Не найдена переменная окружения "+ sVarName +", производим регистрацию...");
                // The path is stored inside double quotes, e.g. C:\Creo\bin becomes "C:\Creo\bin",
                // which is why Main strips quotes when it checks existing values.
                Environment.SetEnvironmentVariable(sVarName, "\"" + sPath + "\"", EnvironmentVariableTarget.Machine);

                // Reads the variable back from the machine scope to confirm the write; an empty or
                // null result counts as failure.
                if (Environment.GetEnvironmentVariable(sVarName, EnvironmentVariableTarget.Machine) == null ||
                    Environment.GetEnvironmentVariable(sVarName, EnvironmentVariableTarget.Machine) == String.Empty)
                {
                    Console.WriteLine("Ошибка при регистрации переменной окружения "+ sVarName +"\n\t");
                    ExitWait("");
                    return false;
                }
            }
            catch (Exception err)
            {
                Console.WriteLine("Ошибка при регистрации переменной окружения "+ sVarName +", причина:\n\t" + err.Message);
                ExitWait("");
                return false;
            }

            Console.WriteLine("Переменная окружения "+ sVarName +" успешно зарегестрирована.");
            return true;
        }

        /// <summary>
        /// Prints the installer steps for adding the Visual Basic API component; Main calls it when
        /// either the batch or pro_comm_msg.exe is missing.
        /// </summary>
        static void VBapiNotFoundWarning()
        {
            Console.WriteLine("Необходимо запустить инсталлятор пакета Creo и установить поддержку Visual Basic API. ");
            Console.WriteLine("Для этого:");
            Console.WriteLine("1) запустите инсталлятор из состава дистрибутива Creo (файл setup.exe).");
            Console.WriteLine("2) На экране \"Welcome to PTC Installation Assistant\" выберете опцию \"Install or add software\"");
            Console.WriteLine("3) Проследуйте до экрана \"Application Selection\" стандартным образом.");
            Console.WriteLine("4) На экране \"Application Selection\" нажмите кнопку \"Customize...\".");
            Console.WriteLine("5) В диалоге \"Application custom settings\" слева в списке выбираете \"Creo Parametric\", а справа - найдите и поставьте галку на опции \"Visual Basic API\".");
            Console.WriteLine("6) Нажмите кнопку \"Ok\" и продолжите установку стандартным образом до успешного завершения.");
        }

        /// <summary>
        /// Depth-first search: values of the given key are checked first, then each subkey is
        /// searched recursively in the order GetSubKeyNames returns, and the first match that is an
        /// existing directory wins.
        /// </summary>
        static String FindRegValue(RegistryKey regRootKey, String sValueName)
        {
            foreach (String strValueName in regRootKey.GetValueNames())
            {
                if (strValueName == sValueName)
                {
                    Object hValueObject = regRootKey.GetValue(sValueName);
                    // A value with the right name but a directory that does not exist is passed
                    // over, and the search moves on to subkeys.
                    String strValueData = (String)hValueObject;

                    // Проверяем, что найденная папка существует
                    if (Directory.Exists(strValueData))
                    {
                        return strValueData;
                    }
                }
            }

            // Если ключ не найден рекурсивно ищем его в подключах
            String[] strSubkeyNames = regRootKey.GetSubKeyNames();
            foreach (String strSubkeyName in strSubkeyNames)
            {
                // An empty result from a subkey means nothing was found there, so the loop
                // continues with the next sibling.
                String strSubkeyRes = FindRegValue(regRootKey.OpenSubKey(strSubkeyName), sValueName);
                if (strSubkeyRes != String.Empty)
                {
                    return strSubkeyRes;
                }
            }

            // String.Empty is the "not found" marker that callers and the recursion above test
            // for.
            return String.Empty;
        }

        // Останавливаем консольку на выходе
        private static void ExitWait(String sErrMsg)
        {
            // With the default flag the message is printed, even when it is empty, and the window
            // stays open until a key is pressed.
            if (!bIsSilent)
            {
                Console.WriteLine(sErrMsg);
                Console.WriteLine("Нажмите любую клавишу для окончания работы программы...");
                Console.ReadKey(true);
            }
        }

        // Проверяем, запущена ли программа с правами администратора
        private static Boolean IsRunAsAdmin()
        {
            WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(windowsIdentity);
            // Checks the current process token, so under UAC an administrator account that runs
            // without elevation gets false.
            return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
