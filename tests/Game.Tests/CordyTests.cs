using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CordyTests : GameTest
{
    [Fact]
    public void CordySwitchesControllersTakesDirectionRespawnsAndHides()
    {
        Cordy cordy = Make<Cordy>("Cordy", c =>
        {
            c.transform.position = new Vector3(1, 2, 0);
            c.gameObject.AddComponent<Rigidbody>().useGravity = false;
            c.gameObject.AddComponent<CordyPuppet>();
            c.gameObject.AddComponent<CordyFreezed>();
            new GameObject("Body").AddComponent<MeshRenderer>().transform.parent = c.transform;
        });
        var changes = new List<ICordyController>();
        cordy.onControllerDidChange += (prev, next) => changes.Add(next);
        Host.RunFrames(3);
        Assert.Same(cordy, Cordy.Inst);

        cordy.RequestController<CordyPuppet>();
        Host.RunFrames(3);
        var puppet = cordy.GetComponent<CordyPuppet>();
        Assert.Equal(new ICordyController[] { puppet }, changes);
        Assert.True(puppet.enabled);
        cordy.RequestController(cordy.GetComponent<CordyFreezed>(), true);
        Host.RunFrames(3);
        Assert.False(puppet.enabled);
        Assert.Equal(2, changes.Count);
        cordy.RequestController<CordyPuppet>(true);

        int rightTurns = 0;
        cordy.onRightTurn += () => rightTurns++;
        Dispatcher.Send(cordy.gameObject, "RunToTheLeft", null);
        Assert.False(cordy.direction);
        Dispatcher.Send(cordy.gameObject, "RunToTheRight", null);
        Dispatcher.Send(cordy.gameObject, "RunToTheRight", null);
        Assert.Equal(1, rightTurns);
        Assert.True(cordy.direction && cordy.inputDirectionIsRight);

        cordy.body.velocity = new Vector3(3, 0, 0);
        Host.RunFrames(10);
        Assert.True(cordy.body.position.x > 1.2f);
        cordy.Respawn();
        Assert.Equal(new Vector3(1, 2, 0), cordy.body.position);
        Assert.Equal(Vector3.zero, cordy.body.velocity);

        Dispatcher.Send(cordy.gameObject, "Hide", null);
        Assert.False(cordy.GetComponentInChildren<Renderer>().enabled);
        Dispatcher.Send(cordy.gameObject, "Show", null);
        Assert.True(cordy.GetComponentInChildren<Renderer>().enabled);
    }

    [Fact]
    public void CordyStaysFrozenWhileFrozen()
    {
        Cordy cordy = Make<Cordy>("Cordy", c =>
        {
            c.gameObject.AddComponent<Rigidbody>().useGravity = false;
            c.gameObject.AddComponent<CordyFreezed>();
        });
        int freezes = 0;
        cordy.GetComponent<CordyFreezed>().onFreezed += () => freezes++;
        Host.RunFrames(3);

        Dispatcher.Send(cordy.gameObject, "Freeze", null);
        cordy.body.velocity = new Vector3(3, 0, 0);
        Host.RunFrames(10);
        Assert.Equal(1, freezes);
        Assert.Equal(Vector3.zero, cordy.body.position);
    }
}
