/*
 * Shapes for shared parts of the V3.0 JSON replies: summary totals with column labels, paging
 * counters, and the status object.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    public class RetornoOpcaoYapayV30
    {
        public decimal sum_price_original { get; set; }
        public decimal sum_price_seller { get; set; }
        public decimal sum_tax { get; set; }
        public decimal sum_price_payment { get; set; }
        public Columns columns { get; set; }
    }
    
    /// <summary>
    /// page_amount bounds the reader's page loop; per_page goes into the file name.
    /// </summary>
    public class RetornoPaginaYapayV30
    {
        public int current_page { get; set; }
        public int per_page { get; set; }
        public int page_amount { get; set; }
        public int count { get; set; }
    }

    public class RetornoStatusYapayV30
    {
        public string resource { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Cast by the reader to StatusParcelaYapayEnum to pick the row type and pass.
        /// </summary>
        public int id { get; set; }
    }
}
