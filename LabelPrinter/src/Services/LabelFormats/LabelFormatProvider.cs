/*
 * Lists the fixed label formats: four two-across sheets without offsets, one two-across sheet with
 * middle and side offsets, and seven one-across sheets. The iterator builds new LabelFormatDto
 * objects on every enumeration, so Correction on one result never affects later lookups.
 */
namespace LabelPrinter.Services.LabelFormats
{
    public class LabelFormatProvider
    {
        public System.Collections.Generic.IEnumerable<LabelFormatDto> AvailableLabelFormats
        {
            get
            {
                // Ids must stay unique and unchanged: callers select formats with Single by Id,
                // and stored labels that name an unknown Id are rejected when loaded.
                yield return new LabelFormatDto("2x38x17", "2x38x17 mm", 0, 0, 38, 17, 2);
                yield return new LabelFormatDto("2x39x8,5", "2x39x8,5 mm", 0, 0, 39, 8.5, 2);
                yield return new LabelFormatDto("2x41x13", "2x41x13 mm", 0, 0, 41, 13, 2);
                yield return new LabelFormatDto("2x41x17", "2x41x17 mm", 0, 0, 41, 17, 2);

                yield return new LabelFormatDto("2x38x14", "2x38x14 mm (3mm mezera, 9mm odsazení zleva a zprava)", 0, 0, 38, 14, 2, 3, 3, 0);
                
                yield return new LabelFormatDto("82x13", "82x13 mm", 0, 0, 82, 13, 1);
                yield return new LabelFormatDto("82x17", "82x17 mm", 0, 0, 82, 17, 1);
                yield return new LabelFormatDto("82x25", "82x25 mm", 0, 0, 82, 25, 1);
                yield return new LabelFormatDto("82x38", "82x38 mm", 0, 0, 82, 38, 1);
                yield return new LabelFormatDto("82x42", "82x42 mm", 0, 0, 82, 42, 1);
                yield return new LabelFormatDto("82x44", "82x44 mm", 0, 0, 82, 44, 1);
                yield return new LabelFormatDto("82x63,5", "82x63,5 mm", 0, 0, 82, 63.5, 1);
            }
        }
    }
}
