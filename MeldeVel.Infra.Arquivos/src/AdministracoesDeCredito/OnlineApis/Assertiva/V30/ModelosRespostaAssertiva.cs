/*
 * Shapes into which the JSON responses of a credit-data API are read: an error body, an OAuth
 * token, a lookup result and a score result. Both result roots nest an instance of their own type
 * in Resposta, so one class serves both as the envelope that holds Cabecalho and as the inner
 * payload. Several types likewise act both as a list wrapper and as one list item. All values are
 * plain properties with no parsing, so dates and most identifiers stay as the text received.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Assertiva.V30
{
    public class RetornoErroAssertivaApiV30
    {
        public string Codigo { get; set; }

        /// <summary>
        /// Lower-case to match the JSON key; if it is renamed to a different word, a name-matching
        /// deserializer no longer binds it.
        /// </summary>
        public string message { get; set; }
        public bool ErroToken { get; set; }
    }

    /// <summary>
    /// Root and payload of a lookup result in one type: the outer object carries Cabecalho and
    /// Resposta, and the inner one carries the data lists.
    /// </summary>
    public class RetornoSucessoAssertivaLocalizeApiV30
    {
        /// <summary>
        /// Backing field for DadosCadastrais, so the getter can tell a value that was never set
        /// from one that was.
        /// </summary>
        private DadoCadastralAssertivaLocalizeApiV30 _dadosCadastro;
        public CabecalhoAssertivaLocalizeApiV30 Cabecalho { get; set; }
        public RetornoSucessoAssertivaLocalizeApiV30 Resposta { get; set; }

        public DadoCadastralAssertivaLocalizeApiV30 DadosCadastrais
        {
            // Falls through to Resposta when nothing was set at this level, and that read repeats
            // the same test one level down. Example: on an envelope that has only Resposta filled,
            // the read returns Resposta's own value. Reading it therefore needs a value at this
            // level or a non-null Resposta chain that leads to one; otherwise the null Resposta is
            // dereferenced and a NullReferenceException results.
            get => _dadosCadastro == null ? Resposta.DadosCadastrais : _dadosCadastro;
            set => _dadosCadastro = value;
        }
        /// <summary>
        /// Unlike DadosCadastrais, these members have no fall-through, so on the envelope they stay
        /// null unless filled there; read them from Resposta.
        /// </summary>
        public List<CnaeAssertivaLocalizeApiV30> CnaesSecundarias { get; set; }
        public TelefoneAssertivaLocalizeApiV30 Telefones { get; set; }
        public List<EnderecoAssertivaLocalizeApiV30> Enderecos { get; set; }
        public List<EmailAssertivaLocalizeApiV30> Emails { get; set; }
        public List<SocioAssertivaLocalizeApiV30> Socios { get; set; }
        public List<EmpresaAssertivaLocalizeApiV30> ParticipacoesEmpresas { get; set; }
        public List<HistoricoProfissionalAssertivaLocalizeApiV30> PossivelHistoricoProfissional { get; set; }
        public string JsonDeRetorno { get; set; }
    }

    /// <summary>
    /// Flat record that mixes company fields (Cnpj, RazaoSocial, CNAE) and person fields (Cpf,
    /// Nome, the mother's data) in one type. Fields not returned keep their defaults: null strings,
    /// 0 for ints and false for flags.
    /// </summary>
    public class DadoCadastralAssertivaLocalizeApiV30
    {
        public string NaturezaJuridica { get; set; }
        public string Site { get; set; }
        public bool Rejeitar { get; set; }
        public string NomeFantasia { get; set; }
        public int IdadeEmpresa { get; set; }
        public int QuantidadeFuncionarios { get; set; }
        public string PorteEmpresa { get; set; }
        public string Cnae { get; set; }
        public string CnaeDescricao { get; set; }
        public string CnaeGrupo { get; set; }
        public string CnaeSubgrupo { get; set; }
        public string SituacaoCadastral { get; set; }
        public string DataSituacaoCadastral { get; set; }
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string DataAbertura { get; set; }
        public string Cpf { get; set; }
        public string Nome { get; set; }
        public string Sexo { get; set; }
        public string DataNascimento { get; set; }
        public int Idade { get; set; }
        public bool ObitoProvavel { get; set; }
        public string Signo { get; set; }
        public string Rg { get; set; }
        public string UfRg { get; set; }
        public string MaeNome { get; set; }
        public string MaeCpf { get; set; }
        public string MaeDataNascimento { get; set; }
        public bool Ppe { get; set; }
    }

    public class CnaeAssertivaLocalizeApiV30
    {
        public string Cnae { get; set; }
        public string Grupo { get; set; }
        public string Descricao { get; set; }
    }
    /// <summary>
    /// One type serves both levels: Telefones is a container whose Fixos and Moveis lists hold
    /// entries of this same type, and each entry uses Numero, the flags and Aplicativos.
    /// </summary>
    public class TelefoneAssertivaLocalizeApiV30
    {
        public List<TelefoneAssertivaLocalizeApiV30> Fixos { get; set; }
        public List<TelefoneAssertivaLocalizeApiV30> Moveis { get; set; }
        public string Numero { get; set; }
        public string Relacao { get; set; }
        public bool NaoPerturbe { get; set; }
        public string UltimoContato { get; set; }
        public bool Hotphone { get; set; }
        public bool Plus { get; set; }
        public List<AplicativoAssertivaLocalizeApiV30> Aplicativos { get; set; }
    }
    public class AplicativoAssertivaLocalizeApiV30
    {
        public bool WhatsAppBusiness { get; set; }
        public bool WhatsApp { get; set; }
    }
    /// <summary>
    /// Header of lookup results; score results use CabecalhoAssertivaApiV30 instead, which has no
    /// DescricaoFinalidade and takes a different Entrada type.
    /// </summary>
    public class CabecalhoAssertivaLocalizeApiV30
    {
        public string DataHora { get; set; }
        public string Protocolo { get; set; }
        public string Produto { get; set; }
        public string Funcionalidade { get; set; }
        public string DescricaoFinalidade { get; set; }
        public bool Reconsulta { get; set; }
        public EntradaAssertivaLocalizeApiV30 Entrada { get; set; }
    }
    public class EntradaAssertivaLocalizeApiV30
    {
        public string IdFinalidade { get; set; }
        public string Documento { get; set; }
    }
    public class EnderecoAssertivaLocalizeApiV30
    {
        public string TipoLogradouro { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
    public class EmailAssertivaLocalizeApiV30
    {
        public string Email { get; set; }
    }

    public class SocioAssertivaLocalizeApiV30
    {
        public string Documento { get; set; }
        public string NomeOuRazaoSocial { get; set; }
        public string DataEntrada { get; set; }
    }

    public class EmpresaAssertivaLocalizeApiV30
    {
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string Cargo { get; set; }
        public string DataEntrada { get; set; }
    }

    public class HistoricoProfissionalAssertivaLocalizeApiV30
    {
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string Setor { get; set; }
        public string CboDescricao { get; set; }
        public string FaixaSalarial { get; set; }
        public string RendaEstimada { get; set; }
    }

    /// <summary>
    /// Score result, nested through Resposta like the lookup root but with no fall-through, so each
    /// field must be read from the level that holds it.
    /// </summary>
    public class RetornoSucessoAssertivaScoreApiV30
    {
        public CabecalhoAssertivaApiV30 Cabecalho { get; set; }
        public RetornoSucessoAssertivaScoreApiV30 Resposta { get; set; }
        public ScoreAssertivaApiV30 Score { get; set; }
        /// <summary>
        /// Estimated billing and presumed income share RendaAssertivaApiV30, which holds only
        /// Valor.
        /// </summary>
        public RendaAssertivaApiV30 FaturamentoEstimado { get; set; }
        public RendaAssertivaApiV30 RendaPresumida { get; set; }
        public OcorrenciaAssertivaApiV30 UltimasConsultas { get; set; }
        public RegistroDebitoAssertivaApiV30 RegistrosDebitos { get; set; }
        public ProtestoPublicoAssertivaApiV30 ProtestosPublicos { get; set; }
        public string JsonDeRetorno { get; set; }
    }

    /// <summary>
    /// Wrapper and item at once: the outer object fills List, each element fills the contract
    /// fields, and the remaining fields stay at their defaults on each side.
    /// </summary>
    public class RegistroDebitoAssertivaApiV30
    {
        public List<RegistroDebitoAssertivaApiV30> List { get; set; }
        public string Contrato { get; set; }
        public string TipoDebito { get; set; }
        public decimal Valor { get; set; }
        public string Uf { get; set; }
        public string Cidade { get; set; }
        public string DataInclusao { get; set; }
        public string DataVencimento { get; set; }
        public string Credor { get; set; }
    }
    /// <summary>
    /// Same wrapper-and-item shape as RegistroDebitoAssertivaApiV30, here with the ErroProtestos
    /// flag alongside.
    /// </summary>
    public class ProtestoPublicoAssertivaApiV30
    {
        public List<ProtestoPublicoAssertivaApiV30> List { get; set; }
        public bool ErroProtestos { get; set; }
        public string Uf { get; set; }
        public string Cidade { get; set; }
        public string Data { get; set; }
        public decimal Valor { get; set; }

        public string Cartorio { get; set; }
    }
    /// <summary>
    /// Same shape again for recent queries: List on the wrapper, date and consultant on each item.
    /// </summary>
    public class OcorrenciaAssertivaApiV30
    {
        public string DataOcorrencia { get; set; }
        public string Consultante { get; set; }
        public List<OcorrenciaAssertivaApiV30> List { get; set; }
    }

    public class CabecalhoAssertivaApiV30
    {
        public EntradaAssertivaApiV30 Entrada { get; set; }
        public string DataHora { get; set; }
        public string Produto { get; set; }
        public string Funcionalidade { get; set; }
        public string Protocolo { get; set; }
        public bool Reconsulta { get; set; }
    }
    public class EntradaAssertivaApiV30
    {
        public string Documento { get; set; }
        public bool Acoes { get; set; }

    }
    public class ScoreAssertivaApiV30
    {
        public string Classe { get; set; }
        public FaixaAssertivaApiV30 Faixa { get; set; }
        public int Pontos { get; set; }
    }
    public class FaixaAssertivaApiV30
    {
        public string Titulo { get; set; }
        public string Descricao { get; set; }
    }

    public class RendaAssertivaApiV30
    {
        public decimal Valor { get; set; }
    }
    
    /// <summary>
    /// Token response with OAuth 2.0 snake_case keys. expires_in is a lifetime in seconds counted
    /// from issue, so expiry must be computed from the moment the token was received.
    /// </summary>
    public class TokenAssertivaV3
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
}
