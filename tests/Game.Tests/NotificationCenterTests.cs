using System.Collections.Generic;
using GameLib.NotificationCenter;
using Xunit;

public class NotificationCenterTests
{
    [Fact]
    public void PostReachesRegisteredReceiversUntilRemoved()
    {
        var center = new NotificationCenter();
        var observer = new object();
        var received = new List<object>();
        center.Register("TestNotification", observer, msg => received.Add(msg.UserInfo));
        center.Register("TestNotification", "otherKey", msg => received.Add("other:" + msg.UserInfo));

        center.Post("TestNotification", null, 1);
        center.Post("OtherNotification", null, 2);
        center.RemoveRegister("TestNotification", "otherKey");
        center.Post("TestNotification", null, 3);
        center.RemoveRegister(observer);
        center.Post("TestNotification", null, 4);

        Assert.Equal(new List<object> { 1, "other:1", 3 }, received);
    }
}
