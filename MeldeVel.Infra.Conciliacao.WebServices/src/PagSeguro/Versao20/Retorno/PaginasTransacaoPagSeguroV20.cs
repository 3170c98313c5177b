/*
 * Paging block of one API answer; page number, page size and totals all arrive as text and need
 * parsing.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20.Retorno
{
    public class PaginasTransacaoPagSeguroV20
    {
        public string elements { get; set; }

        public string totalPages { get; set; }

        public string page { get; set; }

        public string totalElements { get; set; }
    }
}
