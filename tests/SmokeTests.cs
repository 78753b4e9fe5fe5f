using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void ShotInCommonLevelIsScored()
    {
        Fresh.Start();
        Host.Load("靶场1");
        Host.Wait(5);
        Engine.SetMouse(new UnityEngine.Vector3(540, 960, 0), true);
        Host.Wait(1.5f);
        Engine.SetMouse(new UnityEngine.Vector3(540, 960, 0), false);
        Host.Wait(2);
        Assert.Contains("text=\"4\"", Host.Describe("Canvas/UIStatusView/TitleObj/text_NowScore"));
    }
}
