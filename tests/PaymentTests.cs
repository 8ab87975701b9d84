/*
 * Books one payment of 12.5 with a printer attached through the event provider, then checks both
 * the answer and the printed receipt.
 */
namespace jalnoZa.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using jalnoZa.Stubs;
    using Xunit;

    public class PaymentTests
    {
        [Fact]
        public void PaymentAnswersTheAmountAndPrintsItsReceipt()
        {
            ImacxZVTTerminal terminal = new Terminal();
            _ImacxZVTTerminalEvents_Event events = (_ImacxZVTTerminalEvents_Event)Activator.CreateInstance(
                ((ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_ImacxZVTTerminalEvents_Event),
                    typeof(ComEventInterfaceAttribute))).EventProvider, terminal);
            List<string> lines = new List<string>();
            gardavanZVTTerminalAnswerCollection answers;
            using ((IDisposable)events)
            {
                events.PrintTerminalData += (data, lastLine) => lines.Add(data + (lastLine ? "!" : ""));
                bool awaitGoodsIssue;
                answers = terminal.BZTAuthorisierung(12.5, out awaitGoodsIssue);
            }

            // The answer lists its key, then each value as " name=value". The space after 12.5
            // holds because the receipt number and time follow the amount.
            Assert.Contains(" Betrag=12.5 ", answers.Item(1).ToString());
            Assert.Same(answers.Item(1), answers.Cast<object>().Single());
            Assert.Equal("Betrag 12.50 EUR!", lines.Last());
            // Only one receipt was printed, so just its last line carries the mark.
            Assert.Single(lines, line => line.EndsWith("!"));
        }
    }
}
