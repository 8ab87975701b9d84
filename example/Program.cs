/*
 * Runs a terminal's daily flow from the console. It hooks console handlers to the terminal's print
 * and status events, then logs on. It books one payment for each command-line amount and confirms
 * goods issue whenever the payment's answer asks for it. It then runs the day end. Each command's
 * answers go through Show, and the handlers are removed before logoff and uninitialization.
 */
namespace jalnoZa.Example
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using jalnoZa.Stubs;

    /// <summary>
    /// Pays each amount given on the command line at the stand-in terminal, then closes the day.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ImacxZVTTerminal terminal = new Terminal();
            // The COM runtime's one step: it creates the event provider that the event interface names.
            _ImacxZVTTerminalEvents_Event events = (_ImacxZVTTerminalEvents_Event)Activator.CreateInstance(
                ((ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_ImacxZVTTerminalEvents_Event),
                    typeof(ComEventInterfaceAttribute))).EventProvider, terminal);
            // Receipt lines are echoed indented, and the last line of a receipt gets an extra
            // empty line after it to set receipts apart.
            _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler print = (data, lastLine) =>
                Console.WriteLine("  | " + data + (lastLine ? Environment.NewLine : ""));
            _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler status = (code, text) =>
                Console.WriteLine("Status " + code + ": " + text);
            events.PrintTerminalData += print;
            events.NotifyIntermediateStatus += status;

            terminal.Initialize(new InitParam());
            Show("Anmeldung", terminal.BZTLogon(new LogonParam()));
            foreach (string arg in args)
            {
                bool awaitGoodsIssue;
                // Parsing with the invariant culture reads "12.5" as twelve and a half on any
                // machine. An amount that does not parse throws, which ends the run before the day
                // end.
                Show("Zahlung", terminal.BZTAuthorisierung(double.Parse(arg, CultureInfo.InvariantCulture), out awaitGoodsIssue));
                if (awaitGoodsIssue)
                {
                    Show("Warenausgabe", terminal.BZTWarenausgabeErfolgt(false));
                }
            }
            Show("Kassenabschluss", terminal.BZTKassenabschluss(0));

            events.PrintTerminalData -= print;
            events.NotifyIntermediateStatus -= status;
            terminal.BZTLogoff();
            terminal.UnInitialize();
        }

        private static void Show(string command, gardavanZVTTerminalAnswerCollection answers)
        {
            Console.WriteLine(command + ":");
            foreach (object item in answers)
            {
                Console.WriteLine("  " + item);
            }
        }
    }
}
