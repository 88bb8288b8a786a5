/*
 * addObserver chains callbacks under a name, so adding one twice calls it twice. notify ignores
 * names that were never added.
 */
using System.Collections.Generic;

// 战斗里的消息：notify调用注册在这个消息名下的回调，release在战斗结束时清掉所有注册
public class NotificationCenter {

	public static NotificationCenter instance = new NotificationCenter();

	private Dictionary<string, voidDelegate> observers = new Dictionary<string, voidDelegate>();

	public void addObserver(string name, voidDelegate observer)
	{
		voidDelegate old;
		if (observers.TryGetValue(name, out old))
			observers[name] = old + observer;
		else
			observers[name] = observer;
	}

	public void notify(string name)
	{
		voidDelegate observer;
		if (observers.TryGetValue(name, out observer))
			observer();
	}

	public void release()
	{
		observers.Clear();
	}
}
