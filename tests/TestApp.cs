using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The app started as the example starts it, in a fresh persistent-data folder, with the static state
/// a new run has; actions are the example's script lines.
/// </summary>
public sealed class TestApp : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "banknotes-test-" + Guid.NewGuid().ToString("N"));
    public readonly ScriptRunner Runner;

    public TestApp(params string[] prefs)
    {
        DataTransferer.TransferObject = new TransferObject();
        DataTransferer.BackScene = null;
        DataTransferer.SignInfoObject = 0;
        DataTransferer.IsActionActivated = DataTransferer.IsDescriptionActivated = false;
        OnAppStart.IsStartAlready = false;
        Directory.CreateDirectory(DataPath);
        if (prefs.Length > 0) File.WriteAllLines(Path.Combine(DataPath, "playerprefs.txt"), prefs);
        Runner = new ScriptRunner(output);
        Runner.Start(DataPath);
    }

    /// <summary>Runs script lines and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines) Runner.Do(line);
        return output.ToString();
    }

    public List<string> Dump(string path = null) => Host.Dump(path);

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Directory.Delete(DataPath, true);
    }
}
