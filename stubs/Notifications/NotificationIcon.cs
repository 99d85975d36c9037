// Stands in for the Android notifications plug-in's NotificationIcon (Assets.SimpleAndroidNotifications), values the game uses.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Gift,
        Heart,
        Hourglass,
        Lightbulb,
    }
}
