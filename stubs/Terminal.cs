// Stand-in for the terminal's COM server, which drives a card terminal that this machine lacks. It
// speaks no ZVT and moves no money: each command answers from its own arguments, with a running
// receipt number, and a payment, reversal, refund and day end report their progress and print their
// receipt through the connection point's sinks.
namespace jalnoZa.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public sealed class Terminal : ImacxZVTTerminal, IConnectionPointContainer
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        private readonly ConnectionPoint m_ConnectionPoint = new ConnectionPoint();

        private readonly Dictionary<int, string[]> m_Receipts = new Dictionary<int, string[]>();

        private int m_ReceiptNumber;

        private double m_PendingAmount;

        private int m_PaymentCount;

        private double m_PaymentSum;

        private TimeSpan m_ClockOffset;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_ImacxZVTTerminalEvents).GUID)
            {
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            }
            // The provider releases what it gets with Marshal.ReleaseComObject, so every lookup hands
            // out a COM object of its own whose calls reach the one managed connection point.
            IntPtr unknown = Marshal.GetComInterfaceForObject(this.m_ConnectionPoint, typeof(IConnectionPoint));
            try
            {
                ppCP = (IConnectionPoint)Marshal.GetTypedObjectForIUnknown(unknown, Type.GetType("System.__ComObject"));
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // This stub throws here, whereas a COM connection point container gives back an
            // enumerator over its connection points.
            throw new NotImplementedException();
        }

        public void Initialize(gardavanZVTTerminalInitParam pInitParam)
        {
        }

        public void UnInitialize()
        {
        }

        public void QuitError()
        {
        }

        public gardavanZVTTerminalAnswerCollection BZTLogon(gardavanZVTTerminalLogonParam pLogonParameter)
        {
            return Answer("Zeit", this.Now, "Belegnummer", this.m_ReceiptNumber);
        }

        public void BZTLogoff()
        {
        }

        public gardavanZVTTerminalAnswerCollection BZTDiagnose()
        {
            return Answer("Zeit", this.Now, "Belegnummer", this.m_ReceiptNumber);
        }

        public gardavanZVTTerminalAnswerCollection BZTGetStatus(int Passwort)
        {
            return Answer("Zeit", this.Now, "Anzahl", this.m_PaymentCount, "Summe", this.m_PaymentSum);
        }

        public gardavanZVTTerminalAnswerCollection BZTAuthorisierung(double Betrag, out bool pAwaitWarenausgabe)
        {
            // A payment counts towards the day end once goods issue is confirmed.
            this.m_PendingAmount = Betrag;
            pAwaitWarenausgabe = true;
            return this.Book("Zahlung", Betrag, "Betrag", Betrag);
        }

        public gardavanZVTTerminalAnswerCollection BZTWarenausgabeErfolgt(bool Fehler)
        {
            if (!Fehler)
            {
                this.m_PaymentCount++;
                this.m_PaymentSum += this.m_PendingAmount;
            }
            this.m_PendingAmount = 0;
            return Answer("Belegnummer", this.m_ReceiptNumber, "Fehler", Fehler ? 1 : 0);
        }

        public gardavanZVTTerminalAnswerCollection BZTStorno(int Passwort, int Belegnummer, double Betrag)
        {
            return this.Book("Storno zu Beleg " + Belegnummer, Betrag, "Betrag", Betrag, "Originalbeleg", Belegnummer);
        }

        public gardavanZVTTerminalAnswerCollection BZTGutschrift(int Passwort, double Betrag)
        {
            return this.Book("Gutschrift", Betrag, "Betrag", Betrag);
        }

        public gardavanZVTTerminalAnswerCollection BZTKassenabschluss(int Passwort)
        {
            int count = this.m_PaymentCount;
            double sum = this.m_PaymentSum;
            this.m_PaymentCount = 0;
            this.m_PaymentSum = 0;
            return this.Book("Kassenabschluss, " + count + " Zahlungen", sum, "Anzahl", count, "Summe", sum);
        }

        public gardavanZVTTerminalAnswerCollection BZTUmsatzbelegeDrucken(int Passwort, int VonBelegnummer, int BisBelegnummer)
        {
            int printed = 0;
            for (int number = VonBelegnummer; number <= BisBelegnummer; number++)
            {
                if (this.m_Receipts.ContainsKey(number))
                {
                    this.Print(this.m_Receipts[number]);
                    printed++;
                }
            }
            return Answer("Von", VonBelegnummer, "Bis", BisBelegnummer, "Anzahl", printed);
        }

        public gardavanZVTTerminalAnswerCollection BZTBelegeWiederholen(int Passwort)
        {
            return this.BZTUmsatzbelegeDrucken(Passwort, this.m_ReceiptNumber, this.m_ReceiptNumber);
        }

        public gardavanZVTTerminalAnswerCollection BZTSetDateTime(int Passwort, DateTime dateTime)
        {
            this.m_ClockOffset = dateTime - DateTime.Now;
            return Answer("Zeit", this.Now);
        }

        public void BZTAbbruch()
        {
        }

        public void BZTInitialisierung(int Passwort)
        {
        }

        public gardavanZVTTerminalAnswerCollection BZTOPTAktionStarten()
        {
            return Answer("Zeit", this.Now);
        }

        public string GetBZTErrorMessage(int ErrorNumber)
        {
            return "Terminalfehler " + ErrorNumber.ToString(CultureInfo.InvariantCulture);
        }

        private DateTime Now
        {
            get
            {
                return DateTime.Now + this.m_ClockOffset;
            }
        }

        /// <summary>
        /// Makes a receipt under the next number: reports progress, prints and keeps the receipt,
        /// and answers its number and time with the given names and values.
        /// </summary>
        private gardavanZVTTerminalAnswerCollection Book(string title, double amount, params object[] namesAndValues)
        {
            foreach (_ImacxZVTTerminalEvents sink in this.m_ConnectionPoint.Sinks)
            {
                sink.NotifyIntermediateStatus(this.m_ReceiptNumber + 1, title + ": bitte warten");
            }
            int number = ++this.m_ReceiptNumber;
            DateTime time = this.Now;
            string[] receipt = new string[]
            {
                title,
                "Beleg " + number.ToString(CultureInfo.InvariantCulture),
                time.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture),
                "Betrag " + amount.ToString("0.00", CultureInfo.InvariantCulture) + " EUR",
            };
            this.m_Receipts[number] = receipt;
            this.Print(receipt);
            gardavanZVTTerminalAnswerCollection answers = Answer(namesAndValues);
            answers.SetValueLong(1, "Belegnummer", number);
            answers.SetValueDate(1, "Zeit", time);
            return answers;
        }

        private void Print(string[] receipt)
        {
            for (int i = 0; i < receipt.Length; i++)
            {
                foreach (_ImacxZVTTerminalEvents sink in this.m_ConnectionPoint.Sinks)
                {
                    sink.PrintTerminalData(receipt[i], i == receipt.Length - 1);
                }
            }
        }

        /// <summary>
        /// One answer item under key 1, holding the given names and values in turn.
        /// </summary>
        private static gardavanZVTTerminalAnswerCollection Answer(params object[] namesAndValues)
        {
            AnswerCollection answers = new AnswerCollection();
            answers.Add(1);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                string name = (string)namesAndValues[i];
                object value = namesAndValues[i + 1];
                if (value is int)
                {
                    answers.SetValueLong(1, name, (int)value);
                }
                else if (value is double)
                {
                    answers.SetValueDouble(1, name, (double)value);
                }
                else if (value is DateTime)
                {
                    answers.SetValueDate(1, name, (DateTime)value);
                }
                else
                {
                    answers.SetValueBstr(1, name, (string)value);
                }
            }
            return answers;
        }
    }
}
