/// <summary>
/// Fieldless marker whose type alone routes it to the shield-collect display.
/// </summary>
public class ShieldCollectNotificationData : NotificationData
{

}
