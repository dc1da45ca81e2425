// Test harness: runs the built host (Host.dll beside the test assembly) as a subprocess with the
// given stdin lines and settings, and returns what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public sealed class HostRun
{
    public string Stdout { get; private set; }
    public string Stderr { get; private set; }
    public int ExitCode { get; private set; }
    /// <summary>The save folder of the run (PERSISTENT_DATA_PATH).</summary>
    public string DataPath { get; private set; }

    /// <summary>Runs the host with these command lines. A fresh temporary PERSISTENT_DATA_PATH is used
    /// unless dataPath is given (to continue a previous run's saves); RANDOM_SEED is 1 unless env sets it.</summary>
    public static HostRun Start(IEnumerable<string> lines, string dataPath = null,
        IDictionary<string, string> env = null, int timeoutSeconds = 120)
    {
        dataPath ??= Directory.CreateTempSubdirectory("dinohost").FullName;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        info.Environment["PERSISTENT_DATA_PATH"] = dataPath;
        info.Environment["RANDOM_SEED"] = "1";
        if (env != null)
            foreach (var pair in env) info.Environment[pair.Key] = pair.Value;

        using var process = Process.Start(info);
        var stdout = process.StandardOutput.ReadToEndAsync();
        var stderr = process.StandardError.ReadToEndAsync();
        foreach (var line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.Close();
        if (!process.WaitForExit(timeoutSeconds * 1000))
        {
            process.Kill(true);
            throw new TimeoutException("host did not end within " + timeoutSeconds + " s:\n" + stdout.Result);
        }
        return new HostRun { Stdout = stdout.Result, Stderr = stderr.Result, ExitCode = process.ExitCode, DataPath = dataPath };
    }

    public string[] Lines => Stdout.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
}
