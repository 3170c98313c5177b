/*
 * Holds the billing-parameter settings of one company, user and computer, together with their
 * object entries and one boleto record. The service loads these three parts separately and joins
 * them, and it writes them back in one transaction. The constructor starts every collection and
 * the boleto record non-null. The two copy counts read as 1 when no count was set.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public class ParametroCobranca
    {
        /// <summary>
        /// New instances get empty lists and a blank boleto record, so callers can add to them
        /// without null checks. The service still replaces Objetos and ParametroBoleto after each
        /// load.
        /// </summary>
        public ParametroCobranca()
        {
            Objetos = new List<ParametroCobrancaObjeto>();
            ParametroBoleto = new ParametroCobrancaBoleto();
            Tipos = new List<int>();
        }

        public int Id { get; set; }
        public string Computador { get; set; }
        public int EmpresaId { get; set; }
        public string Usuario { get; set; }

        public bool GerarBoletoAutomaticamente { get; set; }
        public bool ImprimirBoletoComANota { get; set; }
        public bool NaoExibirDocumentoImpresso { get; set; }
        public bool NaoExibirJanelaDeImpressao { get; set; }
        public string ImpressoraDeDocumento { get; set; }
        public string ImpressoraDeBoleto { get; set; }
        public int ModeloId { get; set; }
        public string Serie { get; set; }
        public string Projeto { get; set; }
        public bool ImprimirDanfeJuntoComBoleto { get; set; }
        public bool EnviarWhatsAppNfeNfse { get; set; }
        private int _numeroCopiaBoleto;
        public int NumeroCopiaBoleto
        {
            // A stored 0, which is also the default of an unset int, reads as 1 copy; a stored 3
            // reads as 3. Negative values are returned unchanged.
            get => _numeroCopiaBoleto == 0 ? 1 : _numeroCopiaBoleto;
            set => _numeroCopiaBoleto = value;
        }

        private int _numeroCopiaDanfe;
        public int NumeroCopiaDanfe
        {
            // Same rule as the boleto count: 0 reads as 1, and any other value is returned as
            // stored.
            get => _numeroCopiaDanfe == 0 ? 1 : _numeroCopiaDanfe;
            set => _numeroCopiaDanfe = value;
        }
        public List<ParametroCobrancaObjeto> Objetos { get; set; }
        public ParametroCobrancaBoleto ParametroBoleto { get; set; }
        public bool NaoExibirParcelaNaoGeradaBoleto { get; set; }
        public bool NaoExigirNomeArquivoExportacaoEmLote { get; set; }
        public bool ListarSomenteNotasFormaDePagamentoBoleto { get; set; }
        public List<int> Tipos { get; set; }
        public bool ExibirParcelas { get; set; }
        public bool VisualizarBoletosNoCentroDeImpressaoAposGerados { get; set; }
    }

    public class ParametroCobrancaBoleto
    {
        public int Id { get; set; }
        public string Computador { get; set; }
        public int EmpresaId { get; set; }
        public string FormaDePagamento { get; set; }
        public System.DateTime? Data { get; set; }
        public string UsuarioNome { get; set; }
    }

    public class ParametroCobrancaObjeto
    {
        public int Id { get; set; }
        public int ParametroId { get; set; }
        public int ObjetoCodigo { get; set; }
        /// <summary>
        /// This is only a typed view of ObjetoCodigo. Reading casts the int and writing stores the
        /// int, so ObjetoCodigo holds the only state. A code with no matching enum member still
        /// casts without error.
        /// </summary>
        public TipoDeObjectoEnum ObjetoCodigoEnum
        {
            get => (TipoDeObjectoEnum)ObjetoCodigo;
            set => ObjetoCodigo = (int)value;
        }
        public string ObjetoNome { get; set; }
    }

    public class ParametroModelo : BaseParaEnumerador<ParametroModeloEnum>
    {
    }
}
