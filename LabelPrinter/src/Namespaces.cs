/*
 * Holds one public string constant, Apos, for other code to reference.
 */
namespace LabelPrinter
{
  public class Namespaces
  {
    public const string Apos = "https://www.labelvendor.example/";
  }
}
