namespace ArtStudio.Notifications
{
    /// <summary>
    /// Marks a message that NotificationManager dispatches by its exact type.
    /// </summary>
    public interface INotification
    {
    }

    public delegate void NotificationHandler<T>(object sender, T notification) where T : INotification;
}
