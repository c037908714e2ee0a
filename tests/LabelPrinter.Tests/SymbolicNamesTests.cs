/*
 * Checks symbolic names: a caption is looked up by its exact braced text and filled from a client,
 * the initial text of a new item is a symbolic name only once clients exist, and the named
 * formatter fills named and dotted placeholders and throws for unknown names.
 */
using System;
using System.Collections.Generic;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.SymbolicNames;
using Xunit;

namespace LabelPrinter.Tests
{
    public class SymbolicNamesTests
    {
        private static readonly ClientDto Client =
            new ClientDto(1, "Jan", "Novák", "Sklad", "Ing.", "2", "Vedoucí", "PC-7", "p1", "p2");

        [Fact]
        public void ACaptionIsFoundByItsTextAndFilledWithTheClientsValues()
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SymbolicNamesProvider>();

                // The lookup takes the full braced caption text, not the id.
                var desc = provider.FindDescByItemText("{Jméno a příjmení}");

                Assert.Equal("FirstNameLastName", desc.Id);
                Assert.Equal("Jan Novák", desc.GetTextValue(Client));
                Assert.Equal("Ing.", provider.FindDescByItemText("{Titul}").GetTextValue(Client));
                // Without braces, or with the id in place of the caption, nothing is found and the
                // result is null.
                Assert.Null(provider.FindDescByItemText("Titul"));
                Assert.Null(provider.FindDescByItemText("{Title}"));
            }
        }

        [Fact]
        public void InitialTextIsASymbolicNameOnlyWhileClientsExist()
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SymbolicNamesProvider>();
                // With no clients saved the initial text is plain; once a client exists, 2 gives
                // the name caption while 10 still gives the plain text.
                Assert.Equal("Nový text", provider.GetInitialText(2));

                module.Resolve<ClientsRepository>().SaveClients(new[] { Client });

                Assert.Equal("{Jméno a příjmení}", provider.GetInitialText(2));
                Assert.Equal("Nový text", provider.GetInitialText(10));
            }
        }

        [Fact]
        public void NamedFormatFillsValuesAndRefusesUnknownNames()
        {
            var args = new Dictionary<string, object> { { "N", 3 }, { "A.B", "x" } };

            // Doubled braces become literal ones, N with D2 turns 3 into 03 and the dotted name
            // A.B is found, giving {03-x}.
            Assert.Equal("{03-x}", NamedFormatter.FormatSymbolicNamed("{{{N:D2}-{A.B}}}", args));
            // A name missing from the dictionary throws FormatException in both methods, even
            // after a known one.
            Assert.Throws<FormatException>(() => NamedFormatter.FormatSymbolicNamed("{N} {Unknown}", args));
            Assert.Throws<FormatException>(() => NamedFormatter.FormatNamed("{Unknown}", args));
        }
    }
}
