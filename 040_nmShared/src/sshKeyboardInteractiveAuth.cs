/*
 * Keyboard-interactive SSH authentication that answers password prompts with a password given up
 * front, with no user input.
 */
using System;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace nmShared
{
    public class sshKeyboardInteractiveAuth: KeyboardInteractiveAuthenticationMethod
    {
        private string _sPassword;

        public sshKeyboardInteractiveAuth(string sUserName,string sPassword):base(sUserName)
        {
            _sPassword = sPassword;
            AuthenticationPrompt += new EventHandler<AuthenticationPromptEventArgs>(HandleKeyEvent);
        }

        void HandleKeyEvent(Object sender, AuthenticationPromptEventArgs e)
        {
            foreach (AuthenticationPrompt prompt in e.Prompts)
            {
                // The match is case-insensitive and may occur anywhere in the prompt. Other
                // prompts are left unanswered.
                if (prompt.Request.IndexOf("Password:", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    prompt.Response = _sPassword;
                }
            }
        }
    }
}
