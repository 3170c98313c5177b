using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros
{
    /// <summary>
    /// What the return-file screen filters by; the service turns it into the repository filters.
    /// </summary>
    public class FiltroCustodiaDeChequeRetorno
    {
        public FiltroCustodiaDeChequeRetorno()
        {
            StatusIds = new List<int>();
        }

        public int ContratoId { get; set; }
        /// <summary>
        /// Both date bounds are nullable, so either end can be left open.
        /// </summary>
        public DateTime? DataArquivoDe { get; set; }
        public DateTime? DataArquivoAte { get; set; }
        /// <summary>
        /// Values of <see cref="CustodiaDeChequeRetornoStatusEnum"/>.
        /// </summary>
        public List<int> StatusIds { get; set; }
    }
}
