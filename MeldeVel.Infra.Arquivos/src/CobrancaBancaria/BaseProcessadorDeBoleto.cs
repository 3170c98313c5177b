using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Base of the bank processors that complete a slip (own number, barcode, payment line) and
    /// print it. A processor serves the layouts it lists in LayoutsBancario; LayoutBancario is the
    /// one chosen for the account.
    /// </summary>
    public abstract class BaseProcessadorDeBoleto
    {
        private ILayoutDeCobranca _layoutBancario;

        public IContaCorrenteCobranca ContaCorrenteCobranca { get; set; }

        public List<ILayoutDeCobranca> LayoutsBancario { get; protected set; } = new List<ILayoutDeCobranca>();

        /// <summary>
        /// The layout in use; until one is chosen it is the first the processor serves.
        /// </summary>
        public ILayoutDeCobranca LayoutBancario
        {
            get => _layoutBancario ?? LayoutsBancario?.FirstOrDefault();
            set => _layoutBancario = value;
        }

        public abstract void CalcularBoleto(List<DocumentoCobranca> documentosCobranca);

        public abstract Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca);

        /// <summary>
        /// The sequence after the account's last own number, or its start when none was used yet,
        /// zero-padded to the digits of the licence's own-number mask. The argument only names the
        /// year or prefix a layout writes before the sequence; the sequence itself does not depend
        /// on it. Fails when the account's range is used up.
        /// </summary>
        protected string ObterProximoNossoNumero(int prefixoDoNossoNumero = 0)
        {
            var ultimo = ContaCorrenteCobranca.UltimoNossoNumero.RemovaSimbolos();
            var inicio = ContaCorrenteCobranca.InicioNossoNumero.RemovaSimbolos();
            var fim = ContaCorrenteCobranca.FimNossoNumero.RemovaSimbolos();

            long proximo = string.IsNullOrEmpty(ultimo) || !long.TryParse(ultimo, out var numeroUltimo)
                ? (long.TryParse(inicio, out var numeroInicio) && numeroInicio > 0 ? numeroInicio : 1)
                : numeroUltimo + 1;

            if (long.TryParse(inicio, out var minimo) && proximo < minimo)
                proximo = minimo;

            if (long.TryParse(fim, out var maximo) && maximo > 0 && proximo > maximo)
                throw new Exception($"A faixa de nosso número da conta terminou em [{ContaCorrenteCobranca.FimNossoNumero}]. Informe uma nova faixa.");

            var tamanho = LayoutBancario?.PropriedadeDaLicenca?.NossoNumeroMascara.RemovaSimbolos()?.Length ?? 0;

            return proximo.ToString().PadLeft(tamanho, '0');
        }

        /// <summary>
        /// Prints the documents as a booklet with the account's slip template, or with the given
        /// template when there is one.
        /// </summary>
        protected Dictionary<DocumentoCobranca, MemoryStream> PrepararEImprimirCarnes(List<DocumentoCobranca> documentosCobranca, IImpressaoBoleto impressao, MemoryStream formato = null)
        {
            return impressao.ObterBoletoCarneParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, formato ?? ContaCorrenteCobranca.LayoutDeBoletoStream);
        }

        /// <summary>
        /// Stops when the layout asks for an agreement code and the account has none.
        /// </summary>
        protected void BloquearConvonioVazioSeNecessario()
        {
            var mascaraDoConvenio = LayoutBancario?.PropriedadeDaLicenca?.ConvenioMascara;

            if (!string.IsNullOrEmpty(mascaraDoConvenio) && string.IsNullOrWhiteSpace(ContaCorrenteCobranca.CodigoConvenio))
                throw new Exception($"O convênio não foi informado na conta de cobrança do layout [{LayoutBancario.CodigoDoLayout}].");
        }

        /// <summary>
        /// 32 hex digits with no hyphens, used as the identifier of a new charge.
        /// </summary>
        protected string ObterNovoGuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
