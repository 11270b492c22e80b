/*
 * Holds the application name as a shared static string.
 */
namespace ImageToPDFLib.Resources
{
  public class Definitions
  {
    public Definitions()
    {
    }

    public static string ApplicationName = "Rallavex ImageToPDF";

  }
}
