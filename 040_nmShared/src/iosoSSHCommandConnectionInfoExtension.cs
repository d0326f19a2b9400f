/*
 * Turns the program's lornetroSSHCommandConnectionInfo into an SSH.NET ConnectionInfo. The
 * authentication methods are chosen from whether a private key path is set and whether a password
 * is given.
 */
using Renci.SshNet;
using Renci.SshNet.Common;
using System.Collections.Generic;

namespace nmShared
{
    public static class iosoSSHCommandConnectionInfoExtension
    {        
        public static ConnectionInfo GetAsRenciConnectionInfo(this lornetroSSHCommandConnectionInfo connInfo)
        {          
            // Uses the stored user password. When a key path is set, that password serves as the
            // key passphrase.
            return GetAsRenciConnectionInfo(connInfo, connInfo.UserPassword);            
        }

        public static ConnectionInfo GetAsRenciConnectionInfo(this lornetroSSHCommandConnectionInfo connInfo,string password) 
        {
            List<AuthenticationMethod> authMethods = new List<AuthenticationMethod>();

            // If a key path and a password are both given, the password decrypts the key file. For
            // example, a key path with an empty password takes the next branch and loads the key
            // without a passphrase.
            if (!string.IsNullOrEmpty(connInfo.SshPrivateKeyPath) && !string.IsNullOrEmpty(password))
            {
                authMethods.Add(new PrivateKeyAuthenticationMethod(connInfo.UserName, new PrivateKeyFile(connInfo.SshPrivateKeyPath, password)));
            }
            else if (!string.IsNullOrEmpty(connInfo.SshPrivateKeyPath) && string.IsNullOrEmpty(password))
            {
                authMethods.Add(new PrivateKeyAuthenticationMethod(connInfo.UserName, new PrivateKeyFile(connInfo.SshPrivateKeyPath)));
            }
            else if (string.IsNullOrEmpty(connInfo.SshPrivateKeyPath))
            {
                authMethods.Add(new sshKeyboardInteractiveAuth(connInfo.UserName, password));
                authMethods.Add(new PasswordAuthenticationMethod(connInfo.UserName, password));
            };
            return new ConnectionInfo(connInfo.IP, connInfo.SshPort, connInfo.UserName, authMethods.ToArray());
        }
    }
}
