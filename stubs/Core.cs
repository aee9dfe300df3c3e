// Stand-in for the Welririx framework (Welririx.Core): the maker's, which can't be had.
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Microsoft.CSharp;

namespace Welririx.Core
{
  /// <summary>
  /// The outcome of an applet method: success, or failure with its message.
  /// </summary>
  public class Result
  {
    public static readonly Result Success = new Result(null);

    private Result(string failure)
    {
      Message = failure;
    }

    public string Message { get; }
    public bool HasFailed => Message != null;
    public bool IsSuccess => !HasFailed;

    public static Result Fail(string message) => new Result(message);

    public static Result operator +(Result a, Result b)
    {
      if (a.IsSuccess)
        return b;
      return b.IsSuccess ? a : new Result(a.Message + "; " + b.Message);
    }

    public override string ToString() => IsSuccess ? "Success" : "Failed: " + Message;
  }

  public interface IRebuildFormulas
  {
    Result RebuildAllFormulas(out string failedMsg, bool rebuildApplets);
  }

  /// <summary>
  /// Compiles each formula source of Formulas/provider (and of its Applets folder) into a dll beside it.
  /// </summary>
  public class RebuildFormulas : IRebuildFormulas
  {
    private readonly string formulaPath;

    public RebuildFormulas(string path, string providerName, string userName)
    {
      formulaPath = Path.Combine(path, "Formulas", providerName);
    }

    public Result RebuildAllFormulas(out string failedMsg, bool rebuildApplets)
    {
      List<string> errors = new List<string>();
      Compile(formulaPath, errors);
      if (rebuildApplets)
        Compile(Path.Combine(formulaPath, "Applets"), errors);
      failedMsg = string.Join("\n", errors);
      return Result.Success;
    }

    private static void Compile(string folder, List<string> errors)
    {
      if (!Directory.Exists(folder))
        return;
      using (CSharpCodeProvider compiler = new CSharpCodeProvider())
      {
        foreach (string file in Directory.GetFiles(folder, "*.cs"))
        {
          CompilerParameters options = new CompilerParameters(new[] { "System.dll" }, Path.ChangeExtension(file, ".dll"));
          CompilerResults compiled = compiler.CompileAssemblyFromFile(options, file);
          errors.AddRange(compiled.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => Path.GetFileName(file) + ": " + e.ErrorText));
        }
      }
    }
  }
}

namespace Welririx.Core.Business
{
  public static class ServerApplication
  {
    /// <summary>The physical folder of the ASP.NET application.</summary>
    public static string Path => HttpRuntime.AppDomainAppPath;
  }
}

namespace Welririx.Core.AccessControl
{
  public interface IAccessUserBase
  {
    string UserName { get; }
  }

  public interface IAccessUser : IAccessUserBase
  {
    DataProvider GetProvider();
  }

  public class DataProvider
  {
    public DataProvider(string name)
    {
      Name = name;
    }

    public string Name { get; }
  }

  /// <summary>
  /// The signed-in user (sign-in itself is not rebuilt): a user name and its data provider.
  /// </summary>
  public class AccessUser : IAccessUser
  {
    private readonly DataProvider provider;

    public AccessUser(string userName, string providerName)
    {
      UserName = userName;
      provider = new DataProvider(providerName);
    }

    public string UserName { get; }

    public DataProvider GetProvider() => provider;
  }
}
