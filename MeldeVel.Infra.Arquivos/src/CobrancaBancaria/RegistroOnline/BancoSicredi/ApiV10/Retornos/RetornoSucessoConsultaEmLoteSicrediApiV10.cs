/*
 * Models a batch query reply: a list of item records plus a hasNext flag. In each item,
 * identifiers and the payment date are strings, while amounts are decimals.
 */
using System.Collections.Generic;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    public class RetornoSucessoConsultaEmLoteSicrediApiV10
    {
        public List<ItemConsultaEmLoteSicrediApiV10> items { get; set; }
        public bool hasNext { get; set; }
    }

    public class ItemConsultaEmLoteSicrediApiV10
    {
        public string cooperativa { get; set; }
        public string codigoBeneficiario { get; set; }
        public string cooperativaPostoBeneficiario { get; set; }
        public string nossoNumero { get; set; }
        public string seuNumero { get; set; }
        public string tipoCarteira { get; set; }
        /// <summary>
        /// No date parsing happens here, so the value keeps whatever format the reply carries.
        /// </summary>
        public string dataPagamento { get; set; }
        /// <summary>
        /// Decimal keeps exact cents when valor, juros, desconto, multa and abatimento are summed
        /// or compared, which double would not.
        /// </summary>
        public decimal valor { get; set; }
        public decimal valorLiquidado { get; set; }
        public decimal jurosLiquido { get; set; }
        public decimal descontoLiquido { get; set; }
        public decimal multaLiquida { get; set; }
        public decimal abatimentoLiquido { get; set; }
        public string tipoLiquidacao { get; set; }
    }
}
