/*
 * Carries the criteria for selecting DDA titles: status, due-date range, branch codes, contract,
 * supplier and process type.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public class FiltroDeDda
    {
        public FiltroDeDda()
        {
            // Because the list starts empty, callers can add branch codes without a null check,
            // but setting the property to null later undoes this.
            CodigosDeFilial = new List<int>();
        }

        public int StatusId { get; set; }
        public DateTime DataVencimentoDe { get; set; }
        public DateTime DataVencimentoAte { get; set; }
        public List<int> CodigosDeFilial { get; set; }
        public int CodigoDoContrato { get; set; }
        public string CodegoFornecedor { get; set; }
        public ProcessoDdaServicoEnum ProcessoDdaServicoEnum { get; set; }
        public bool PreencherCombo { get; set; }
    }
}
