/*
 * Empty common base for serializable label items; only its subclasses carry data.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class LabelItemDtoBase
    {
    }

}
