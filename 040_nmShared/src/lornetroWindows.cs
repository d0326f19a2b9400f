namespace nmShared
{
    public static class lornetroWindows
    {
        public static bool IsCurrentUserAdmin()
        {
            return nmUACSupport.IsAdmin;
        }
    }
}
