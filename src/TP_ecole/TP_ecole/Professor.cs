/*
 * Plain data record for a professor; the class is held as text.
 */
using System;

namespace TP_ecole
{
    public class Professor
    {
        public  string Type { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Classe { get; set; }
    }
}
