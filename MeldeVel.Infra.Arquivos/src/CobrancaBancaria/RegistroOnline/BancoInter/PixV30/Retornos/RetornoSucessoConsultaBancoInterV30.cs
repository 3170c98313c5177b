using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30.Retornos
{
    /// <summary>
    /// Query reply: the charge with its situation and amounts, the slip and its Pix.
    /// </summary>
    public class RetornoSucessoConsultaBancoInterV30
    {
        public CobrancaBancoInterV30 cobranca { get; set; }
        public BoletoBancoInterV30 boleto { get; set; }
        public PixBancoInterV30 pix { get; set; }
    }

    public class CobrancaBancoInterV30
    {
        public string situacao { get; set; }
        public string dataVencimento { get; set; }
        public string dataSituacao { get; set; }
        public decimal valorNominal { get; set; }
        public string valorTotalRecebido { get; set; }
        public List<ValorOuTaxaBancoInterV30> descontos { get; set; } = new List<ValorOuTaxaBancoInterV30>();
        public ValorOuTaxaBancoInterV30 mora { get; set; }
        public ValorOuTaxaBancoInterV30 multa { get; set; }
    }

    /// <summary>
    /// Discount, interest or fine: a fixed value or a rate.
    /// </summary>
    public class ValorOuTaxaBancoInterV30
    {
        public decimal valor { get; set; }
        public decimal taxa { get; set; }
    }

    public class BoletoBancoInterV30
    {
        public string nossoNumero { get; set; }
        public string linhaDigitavel { get; set; }
    }

    public class PixBancoInterV30
    {
        public string txid { get; set; }
        public string pixCopiaECola { get; set; }
    }
}
