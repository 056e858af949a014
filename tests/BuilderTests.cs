/*
 * Runs Builder.exe from the test output folder as a child process inside a new temporary folder
 * and checks what it prints. xUnit makes a new instance for each test, so each test gets its own
 * folder, which Dispose deletes with its contents. Run passes all arguments as one command-line
 * string, so file names with spaces need their own quotes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace RunCompiler.Tests
{
  /// <summary>
  /// Starts the built Builder.exe as a user would, in a folder of its own, and reads what it prints
  /// </summary>
  public class BuilderTests : IDisposable
  {
    /// <summary>
    /// A random name under the temp path keeps tests from sharing files.
    /// </summary>
    private string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public BuilderTests()
    {
      Directory.CreateDirectory(dir);
    }
    public void Dispose()
    {
      Directory.Delete(dir, true);
    }
    private string Run(string args)
    {
      Process p = new Process();
      p.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Builder.exe");
      p.StartInfo.Arguments = args;
      p.StartInfo.WorkingDirectory = dir;
      p.StartInfo.UseShellExecute = false;
      p.StartInfo.RedirectStandardOutput = true;
      p.Start();
      // Reading all output before WaitForExit keeps a full pipe buffer from blocking both
      // processes.
      string output = p.StandardOutput.ReadToEnd();
      p.WaitForExit();
      return output;
    }

    [Fact]
    public void OneArgumentPrintsUsageAndCompilesNothing()
    {
      // With only one argument, the usage text should print and nothing should compile.
      string output = Run("hello.cs");
      Assert.Contains("Please enter name of file to build and options, e.g., /r:refName, ...", output);
      Assert.DoesNotContain("Compiler arguments", output);
    }

    [Fact]
    public void BuildsProgramFromTwoFiles()
    {
      File.WriteAllText(Path.Combine(dir, "My Main.cs"), "class P { static void Main() { System.Console.Write(Greeting.Text); } }");
      File.WriteAllText(Path.Combine(dir, "Greeting.cs"), "static class Greeting { public const string Text = \"hi\"; }");
      string output = Run("\"My Main.cs\" Greeting.cs /out:hello.exe");
      // The quotes around "My Main.cs" must appear in the printed arguments, followed by a space
      // and a newline.
      Assert.Contains("Compiler arguments: \"My Main.cs\" Greeting.cs /out:hello.exe \n", output);
      Assert.Contains("Exit code = 0", output);
      // Takes the digits after "Run time =" and requires a positive value.
      Assert.True(long.Parse(Regex.Match(output, @"Run time = (\d+) microsecs").Groups[1].Value) > 0);
      Assert.True(File.Exists(Path.Combine(dir, "hello.exe")));
    }

    [Fact]
    public void TypeErrorShowsCompilerErrorAndExitCode()
    {
      File.WriteAllText(Path.Combine(dir, "Bad.cs"), "class P { static void Main() { int i = \"text\"; } }");
      string output = Run("Bad.cs /out:bad.exe");
      Assert.Contains("error CS0029", output);
      Assert.Contains("Exit code = 1", output);
    }
  }
}
