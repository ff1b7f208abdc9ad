// Stands in for the tournament platform SDK's game-end notification: why the platform ended the
// session, and the message to show.
using System;

public class DALVORIXNotificationEventArgs : EventArgs
{
    public readonly Session.DALVORIXGameEndReason notification;
    public readonly string message;

    public DALVORIXNotificationEventArgs(Session.DALVORIXGameEndReason notification, string message)
    {
        this.notification = notification;
        this.message = message;
    }
}
