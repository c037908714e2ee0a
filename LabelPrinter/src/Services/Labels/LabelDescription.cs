/*
 * Pairs a display name with a loaded label for listing. Display attributes set the column captions
 * and order, and Format reads through to the label's format id, so a null label makes Format
 * throw.
 */
using System.ComponentModel.DataAnnotations;

namespace LabelPrinter.Services.Labels
{
    public class LabelDescription
    {
        public LabelDescription(string name, LabelDto label)
        {
            Label = label;
            Name = name;
        }

        [Display(Name = "Název", Order = 0)]
        public string Name { get; }

        [Display(Name = "Formát", Order = 1)]
        public string Format => Label.LabelFormatId;

        [Display(Order = -1)]
        public LabelDto Label { get; }
    }
}
