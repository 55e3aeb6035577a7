using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class W7bScratch
{
    private readonly ITestOutputHelper o;
    public W7bScratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Explore()
    {
        var log = new List<string>();
        StandIn.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "w7b_" + Guid.NewGuid().ToString("N"));
        StandIn.LogSink = log.Add;
        GameHost.Start(false);
        Assert.True(GameHost.RunUntilTitle(1000));
        int n = log.Count;
        for (int i = 0; i < 300; i++) StandIn.Step();
        foreach (var l in log.GetRange(n, Math.Min(40, log.Count - n))) o.WriteLine(l);
        StandIn.LogSink = Console.WriteLine;
    }
}
