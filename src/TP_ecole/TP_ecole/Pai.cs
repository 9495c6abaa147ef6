/*
 * Plain data record for a restriction: its type and name.
 */
using System;

namespace TP_ecole
{
    public class Pai
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
    }
}
