/*
 * Holds the signed-in user for the whole process in static properties that only setAccount can
 * write.
 */
using medicine.DataContext;

namespace medicine.Resources
{
    /// <summary>
    /// The signed-in account, set by the login window.
    /// </summary>
    public static class Account
    {
        /// <summary>
        /// Stays 0 until setAccount runs; App shuts down when it is still 0 after login.
        /// </summary>
        public static int accountid { get; private set; }
        public static string accountName { get; private set; }
        public static int accounttype { get; private set; }

        public static void setAccount(tb_user user)
        {
            accountid = user.userid;
            accountName = user.username;
            accounttype = user.usertypeid;
        }
    }
}
