/*
 * Maps OVPM rows through LinqToDB attributes. Since no names are given, each property reads the
 * column of the same name. No key is marked, Canceled and DocType stay raw strings, and DocTotal
 * is read as double rather than decimal.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo
{
    [Table("OVPM")]
    public class SboContasAPagar
    {
        [Column]
        public int DocEntry { get; set; }

        [Column]
        public int DocNum { get; set; }

        [Column]
        public string DocType { get; set; }

        [Column]
        public string Canceled { get; set; }

        [Column]
        public DateTime DocDate { get; set; }

        [Column]
        public DateTime DocDueDate { get; set; }

        [Column]
        public string CardCode { get; set; }

        [Column]
        public string CardName { get; set; }

        [Column]
        public string Address { get; set; }

        [Column]
        public int BPLId { get; set; }

        [Column]
        public string BPLName { get; set; }

        [Column]
        public double DocTotal { get; set; }

        [Column]
        public string PrjCode { get; set; }

        [Column]
        public int TransId { get; set; }
    }
}
