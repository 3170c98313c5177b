/*
 * Models a successful barcode-guide payment submission with request number, state, totals for all
 * and valid entries, and a list of entries that has no default and may be null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoSucessoPagBbGuiasCodigoDeBarrasV10
    {
        public int numeroRequisicao { get; set; }
        public int estadoRequisicao { get; set; }
        public int quantidadeLancamentos { get; set; }
        public decimal valorLancamentos { get; set; }
        public int quantidadeLancamentosValidos { get; set; }
        public decimal valorLancamentosValidos { get; set; }
        public List<LancamentoGuiasCodigoDeBarras> lancamentos { get; set; }
    }
}
