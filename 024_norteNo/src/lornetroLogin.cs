/*
 * Holds a login and password pair. Both fields start as empty strings, so the parameterless
 * constructor never leaves them null.
 */
namespace norteNo
{
    /// <summary>
    /// class for holding UserName&amp;password
    /// </summary>
    public class lornetroLogin
    {
        public lornetroLogin(){}

        public lornetroLogin(string login, string password)
        {
            Login = login;
            Password = password;
        }
        public string Login = string.Empty;
        public string Password = string.Empty;
    }
}
