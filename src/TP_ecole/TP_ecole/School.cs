/*
 * Plain data record for a school: name, address and creation time.
 */
using System;

namespace TP_ecole
{
    public class School
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Adress { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
