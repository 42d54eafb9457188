/*
 * Holds an empty class and a serializable record whose constructor stamps one date with the local
 * time, parses two fixed dates and stores the given integer.
 */
using System;

public class EmptyClass
{
    public EmptyClass()
    {
    }
}

namespace ClassLibrary1
{
    [Serializable]
    public class DataToSeri
    {
        public DateTime Date1 { set; get; }
        public DateTime Date2 { set; get; }
        public DateTime Date3 { set; get; }
        public Int32 Date4 { set; get; }

        public DataToSeri(Int32 num)
        {
            this.Date1 = DateTime.Now;
            // DateTime.Parse reads this text by the current culture's rules.
            this.Date2 = DateTime.Parse("2000/01/01");
            this.Date3 = DateTime.Parse("2012/12/12");
            this.Date4 = num;
        }
    }
}
