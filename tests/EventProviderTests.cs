/*
 * Checks how the event provider created for a terminal wires .NET handlers to the terminal's
 * receipt and status events. xUnit builds a fresh class instance for each test, so every test gets
 * a fresh terminal and provider, and the provider is disposed after the test. Each test books a
 * refund and compares, in order, the calls its handlers recorded.
 */
namespace jalnoZa.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using jalnoZa.Stubs;
    using Xunit;

    public class EventProviderTests : IDisposable
    {
        private readonly Terminal m_Terminal = new Terminal();

        private readonly _ImacxZVTTerminalEvents_Event m_Events;

        private readonly List<string> m_Calls = new List<string>();

        public EventProviderTests()
        {
            this.m_Events = (_ImacxZVTTerminalEvents_Event)Activator.CreateInstance(
                ((ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_ImacxZVTTerminalEvents_Event),
                    typeof(ComEventInterfaceAttribute))).EventProvider, this.m_Terminal);
        }

        /// <summary>
        /// Under Mono a provider still connected when the process ends crashes in its finalizer,
        /// since the connection point's COM object is finalized first.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)this.m_Events).Dispose();
        }

        private _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler Printer(string name)
        {
            // Each call makes a new closure, so two printers never compare equal, and a handler
            // can only be removed through the very delegate that was added.
            return (data, lastLine) => this.m_Calls.Add(name + ":" + data + (lastLine ? "!" : ""));
        }

        /// <summary>
        /// A refund prints "Gutschrift" first and reports one status.
        /// </summary>
        private List<string> Refund()
        {
            this.m_Calls.Clear();
            this.m_Terminal.BZTGutschrift(0, 1.5);
            return this.m_Calls;
        }

        [Fact]
        public void EachHandlerReceivesOnlyItsOwnEvent()
        {
            this.m_Events.PrintTerminalData += this.Printer("a");
            this.m_Events.PrintTerminalData += this.Printer("b");
            this.m_Events.NotifyIntermediateStatus += (status, text) => this.m_Calls.Add("status:" + status + " " + text);

            List<string> calls = this.Refund();

            // A refund prints four receipt lines. The status comes first, carrying the next
            // receipt number 1, and then each line reaches a and b in turn. That gives 1 + 4 × 2 =
            // 9 calls, and the last two carry the amount and the last-line mark.
            Assert.Equal(new[] { "status:1 Gutschrift: bitte warten", "a:Gutschrift", "b:Gutschrift" }, calls.GetRange(0, 3));
            Assert.Equal(9, calls.Count);
            Assert.Equal(new[] { "a:Betrag 1.50 EUR!", "b:Betrag 1.50 EUR!" }, calls.GetRange(7, 2));
        }

        [Fact]
        public void RemovingStopsOnlyThatHandlerAndUnknownHandlersAreIgnored()
        {
            _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler a = this.Printer("a");
            // Removing a handler before anything was added has to be ignored as well.
            this.m_Events.PrintTerminalData -= a;
            this.m_Events.NotifyIntermediateStatus -= (status, text) => { };
            this.m_Events.PrintTerminalData += a;
            this.m_Events.PrintTerminalData += this.Printer("b");

            this.m_Events.PrintTerminalData -= this.Printer("c");
            this.m_Events.NotifyIntermediateStatus -= (status, text) => { };
            // c was never added, so a and b stay: 4 lines × 2 printers = 8 calls, with no status
            // handler left to add one.
            Assert.Equal(8, this.Refund().Count);

            this.m_Events.PrintTerminalData -= a;
            List<string> calls = this.Refund();
            Assert.Equal(4, calls.Count);
            Assert.All(calls, call => Assert.StartsWith("b:", call));
        }

        [Fact]
        public void AddingAfterTheLastRemoveConnectsAgain()
        {
            _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler a = this.Printer("a");
            _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler status = (code, text) => this.m_Calls.Add("status");
            this.m_Events.PrintTerminalData += a;
            this.m_Events.PrintTerminalData -= a;
            this.m_Events.NotifyIntermediateStatus += status;
            this.m_Events.NotifyIntermediateStatus -= status;
            // With both events emptied nothing is connected, so the refund records nothing.
            Assert.Empty(this.Refund());

            this.m_Events.PrintTerminalData += a;
            // With one printer again there are 4 receipt lines and no status.
            Assert.Equal(4, this.Refund().Count);
        }

        [Fact]
        public void DisposeDisconnectsEveryHandler()
        {
            this.m_Events.PrintTerminalData += this.Printer("a");
            this.m_Events.NotifyIntermediateStatus += (code, text) => this.m_Calls.Add("status");

            ((IDisposable)this.m_Events).Dispose();

            // The class's Dispose disposes this provider again after the test.
            Assert.Empty(this.Refund());
        }
    }
}
