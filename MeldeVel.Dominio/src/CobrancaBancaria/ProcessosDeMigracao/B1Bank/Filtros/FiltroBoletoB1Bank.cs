/*
 * Holds the criteria for a B1Bank boleto query: boleto, branch and status id lists, a type, a
 * portfolio code and optional date bounds. The constructor starts the lists empty, so callers can
 * add ids directly. A null date leaves that bound unset.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1Bank
    {
        public FiltroBoletoB1Bank()
        {
            BoletoIds = new List<int>();
            FilialIds = new List<int>();
            StatusIds = new List<int>();
        }

        public List<int> BoletoIds { get; set; }
        public string Tipo { get; set; }
        public List<int> FilialIds { get; set; }
        public DateTime? DataDocumentoInicial { get; set; }
        public DateTime? DataDocumentoFinal { get; set; }
        public DateTime? VencimentoInicial { get; set; }
        public DateTime? VencimentoFinal { get; set; }
        public string CarteiraCodigo { get; set; }
        public List<int> StatusIds { get; set; }
    }
}
