using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notifications by name. A post sends the message of that name to each live observer, with the
/// Notification as its argument (a method without parameters is called too). A name nobody observes
/// is no error; destroyed observers drop out.
/// </summary>
public class NotificationCenter
{
    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;
        public Notification(Component aSender, string aName, Hashtable aData)
        {
            sender = aSender;
            name = aName;
            data = aData;
        }
    }

    private static NotificationCenter defaultCenter;
    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
                defaultCenter = new NotificationCenter();
            return defaultCenter;
        }
    }

    private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
            observers[name] = new List<Component>();
        if (!observers[name].Contains(observer))
            observers[name].Add(observer);
    }

    public void RemoveObserver(Component observer, string name)
    {
        if (observers.ContainsKey(name))
            observers[name].Remove(observer);
    }

    public void PostNotification(Component aSender, string aName)
    {
        PostNotification(aSender, aName, null);
    }

    public void PostNotification(Component aSender, string aName, Hashtable aData)
    {
        if (!observers.ContainsKey(aName))
            return;
        Notification note = new Notification(aSender, aName, aData);
        observers[aName].RemoveAll(o => o == null);
        foreach (Component observer in observers[aName].ToArray())
            observer.SendMessage(aName, note, SendMessageOptions.DontRequireReceiver);
    }
}
