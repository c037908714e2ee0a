/*
 * Checks that the active file name model publishes a LabelFileNameChangedEvent whenever its path
 * or changed flag takes a new value, pairing the path with a caption: the file name, or the
 * new-label caption when there is no path, with an asterisk while changed.
 */
using System.Collections.Generic;
using LabelPrinter.Models;
using Prism.Events;
using Shell.Interface.Events;
using Xunit;

namespace LabelPrinter.Tests
{
    public class ActiveFileNameModelTests
    {
        [Fact]
        public void PublishesTheFileNameOrTheNewLabelCaptionMarkedWhileChanged()
        {
            using (var module = new TestModule())
            {
                var published = new List<string>();
                module.Resolve<IEventAggregator>().GetEvent<LabelFileNameChangedEvent>().Subscribe(a => published.Add(a.FileName + "|" + a.Caption));
                var model = module.Resolve<ActiveFileNameModel>();

                model.Changed = true;
                model.ActiveFilePath = "/štítky/adresa.sti";
                model.Changed = false;
                // A repeated false publishes nothing, so five assignments give four entries.
                model.Changed = false;
                model.ActiveFilePath = null;

                Assert.Equal(new[] { "|Nový štítek *", "/štítky/adresa.sti|adresa.sti *", "/štítky/adresa.sti|adresa.sti", "|Nový štítek" }, published);
            }
        }
    }
}
