/// <summary>
/// Empty base type whose concrete subclass decides which display shows it.
/// </summary>
public class NotificationData
{

}
