/*
 * Holds the result of registering a title with Caixa: situation, error descriptions, barcode,
 * digitable line, entry date, acceptance flag and nosso numero, all set by the constructor.
 */
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21.Retornos
{
    public class RetornoTituloCaixaV21
    {
        public RetornoTituloCaixaV21(string situacao, string[] descricaoErro, string codigoBarras, string linhaDigitavel, DateTime? dataEntrada, bool aceito, string nossoNumero)
        {
            Situacao = situacao;
            DescricaoErro = descricaoErro;
            CodigoBarras = codigoBarras;
            LinhaDigitavel = linhaDigitavel;
            DataEntrada = dataEntrada;
            TituloAceito = aceito;
            NossoNumero = nossoNumero;
        }

        public string Situacao { get; set; }
        /// <summary>
        /// Only the situation "00" maps to Confirmado; any other value, such as "01", gives
        /// Rejeitado. A null Situacao throws when Equals is called.
        /// </summary>
        public StatusDeBoletoEnum StatusDeBoleto
        {
            get
            {
                return Situacao.Equals(TituloRegistradoComSucesso)
                    ? StatusDeBoletoEnum.Confirmado
                    : StatusDeBoletoEnum.Rejeitado;
            }
        }

        public string[] DescricaoErro { get; set; }
        public string CodigoBarras { get; set; }
        public string LinhaDigitavel { get; set; }
        public DateTime? DataEntrada { get; set; }
        /// <summary>
        /// Set on its own through the constructor; it is not derived from Situacao or
        /// StatusDeBoleto.
        /// </summary>
        public bool TituloAceito { get; set; }

        public string NossoNumero { get; set; }
        private const string TituloRegistradoComSucesso = "00";
    }
}
