using UnityEngine;

/// <summary>
/// Push notification registration. The notification service is not here: registering ends in a log line.
/// </summary>
public class F84AWS
{
    private static F84AWS s_instance;

    public static F84AWS Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new F84AWS();
            }
            return s_instance;
        }
    }

    public bool IsRegistered { get; private set; }

    public void RegisterForRemoteNotifcations()
    {
        IsRegistered = true;
        Debug.Log("F84AWS.RegisterForRemoteNotifcations");
    }
}
