// Stand-in for the terminal COM server's answer collection and answer item: items are kept in the
// order added and found by their key; each item keeps its named values.
namespace jalnoZa.Stubs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    public sealed class AnswerCollection : gardavanZVTTerminalAnswerCollection
    {
        private readonly List<AnswerItem> m_Items = new List<AnswerItem>();

        public IEnumerator GetEnumerator()
        {
            return this.m_Items.GetEnumerator();
        }

        public object Item(object Index)
        {
            int key = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
            return this.m_Items.Find(item => item.m_Key == key);
        }

        public gardavanZVTTerminalAnswerItem Add(int Key)
        {
            AnswerItem item = new AnswerItem(Key);
            this.m_Items.Add(item);
            return item;
        }

        public void SetValueLong(int Key, string Name, int newVal)
        {
            ((AnswerItem)this.Item(Key)).m_Values[Name] = newVal;
        }

        public void SetValueDouble(int Key, string Name, double newVal)
        {
            ((AnswerItem)this.Item(Key)).m_Values[Name] = newVal;
        }

        public void SetValueDate(int Key, string Name, DateTime newVal)
        {
            ((AnswerItem)this.Item(Key)).m_Values[Name] = newVal;
        }

        public void SetValueBstr(int Key, string Name, string newVal)
        {
            ((AnswerItem)this.Item(Key)).m_Values[Name] = newVal;
        }
    }

    public sealed class AnswerItem : gardavanZVTTerminalAnswerItem
    {
        internal readonly int m_Key;

        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal AnswerItem(int key)
        {
            this.m_Key = key;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder(this.m_Key.ToString(CultureInfo.InvariantCulture));
            foreach (KeyValuePair<string, object> value in this.m_Values)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, " {0}={1}", value.Key, value.Value);
            }
            return text.ToString();
        }
    }
}
