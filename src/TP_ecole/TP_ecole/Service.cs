/*
 * Plain data record for a service, identified by id and type.
 */
using System;

namespace TP_ecole
{
    public class Service
    {
        public int Id { get; set; }
        public string Type { get; set; }
    }
}
