/*
 * Holds a list of DIReading values together with one DateTime stamp.
 */
using System;
using System.Collections.Generic;
using Selbera.Comm.Data.TAU;

namespace BrareLia
{
    public class DataBag
    {
        public List<DIReading> Data { get; set; }
        public DateTime DateTime { get; set; }
    }
}
