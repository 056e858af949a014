using System;
using System.Diagnostics;

namespace RunCompiler
{
  /// <summary>
  /// This app takes args from command line that are the file name to compile
  /// together with compiler options; e.g., build.exe LabClient.cs /r:System.dll
  /// </summary>
  class Builder
  {
    public static string CompileArgs(string[] args)
    {
      // construct argument string to compiler
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      for (int i = 0; i < args.Length; ++i)
      {
        sb.Append(args[i].Contains(" ") ? "\"" + args[i] + "\"" : args[i]);
        // Each argument gets a trailing space, so "a.cs /r:x.dll" becomes "a.cs /r:x.dll "; an
        // argument holding a space is quoted.
        sb.Append(" "); // use space as arg separator
      }
      return sb.ToString();
    }
    [STAThread]
    static void Main(string[] args)
    {
      // Fewer than two arguments (just a file name, or nothing) only prints usage; nothing is
      // compiled.
      if (args.Length < 2)
        Console.Write("\n  Please enter name of file to build and options, e.g., /r:refName, ...\n\n");
      else
      {
        Process p = new Process();

        // set LIB environment var
        System.Text.StringBuilder lib = new System.Text.StringBuilder();
        lib.Append(@"C:\Program Files\Microsoft Visual Studio 9.0\Common7\IDE;");
        lib.Append(@"C:\Program Files\Microsoft SDKs\windows\v6.0A\LIB;");
        p.StartInfo.EnvironmentVariables["LIB"] = lib.ToString();

        // set PATH
        System.Text.StringBuilder path = new System.Text.StringBuilder(Environment.GetEnvironmentVariable("path"));
        path.Append(@";C:\Program Files\Microsoft Visual Studio 9.0\Common7\IDE");
        path.Append(@";C:\Windows\Microsoft.Net\Framework\v3.5");
        // Changing this process's PATH rather than StartInfo lets the child inherit it and lets
        // the plain name csc.exe be found when the process starts.
        Environment.SetEnvironmentVariable("path", path.ToString());

        Console.Write("\nCompiler arguments: {0}", Builder.CompileArgs(args));
        Console.Write("\n\n");

        HRTimer.HiResTimer t = new HRTimer.HiResTimer();
        t.Start();

        // start compiler process
        p.StartInfo.FileName = "csc.exe";
        p.StartInfo.Arguments = Builder.CompileArgs(args);
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardOutput = true;
        p.Start();
        // Output is read to the end before WaitForExit, so a full redirected pipe cannot block the
        // compiler while this process waits.
        Console.WriteLine(p.StandardOutput.ReadToEnd());
        p.WaitForExit();
        t.Stop();

        Console.Write("\nExit code = {0}", p.ExitCode);
        Console.Write("\nRun time = {0} microsecs\n\n", t.ElapsedMicroseconds);
      }
    }
  }
}
