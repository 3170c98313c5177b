/*
 * Collects the criteria for a balance query; to ServicoSaldoContaContabil, an empty list, a false
 * ContasCaixa or a null DataBase each mean that criterion is not applied.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public class FiltroSaldoContaContabil
    {
        public FiltroSaldoContaContabil()
        {
            Contas = new List<string>();
            FilialIds = new List<int>();
        }

        public DateTime? DataBase { get; set; }

        public List<string> Contas { get; set; }

        public bool ContasCaixa { get; set; }

        public List<int> FilialIds { get; set; }
    }
}
