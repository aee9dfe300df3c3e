using System;

namespace Welririx.Example
{
  /// <summary>
  /// Starts the admin home, then sends each argument, EventName[?name=value&amp;...], to the admin menu.
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      // The host lives in its own AppDomain. Each argument then becomes one menu click.
      AdminHost host = AdminHost.Open();
      Console.Write(host.Start());
      foreach (string request in args)
        Console.Write(host.Click(request));
    }
  }
}
