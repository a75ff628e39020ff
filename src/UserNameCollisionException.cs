/*
 * Raised when the user name in a backup differs from the one on the server. Both names go into the
 * message and stay readable as public fields.
 */
using System;

public class UserNameCollisionException : Exception
{
    public string nameInBackup;
    public string nameFromServer;

    public UserNameCollisionException(string nameInBackup, string nameFromServer)
        : base (string.Format("UserNameCollisionException, name in backup: {0}, name from server: {1}", nameInBackup, nameFromServer))
    {
        this.nameInBackup = nameInBackup;
        this.nameFromServer = nameFromServer;
    }
}
