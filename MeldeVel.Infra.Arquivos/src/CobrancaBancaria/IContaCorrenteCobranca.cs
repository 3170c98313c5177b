/*
 * Contract for one billing account. It holds the assignor (Cedente, ContaCedente), the bank and
 * layout in use, the nosso número range, remittance settings, boleto appearance and discount
 * options, and the document lists it works on. Its methods read a bank return file, write a
 * remittance file, compute boletos and render them to streams keyed by document. The bank identity
 * fields are read-only here and are assigned through AtribuirBanco.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IContaCorrenteCobranca
    {
        DateTime DataDoArquivo { get; }
        string LayoutDeCobranca { get; set; }
        string NomeArquivo { get; }        
        string Banco { get; }
        string BancoNumero { get; }
        string BancoNome { get; }
        IEntidadeBancaria Cedente { get; set; } 
        IIdentificacaoDaContaCorrente ContaCedente { get; set; }
        /// <summary>
        /// The nosso número range and last value are strings, so leading zeros survive; any numeric
        /// comparison must parse them first.
        /// </summary>
        string InicioNossoNumero { get; set; }
        string FimNossoNumero { get; set; }
        string UltimoNossoNumero { get; set; }
        string CodigoConvenio { get; set; }
        string AcaoRemessa { get; set; }
        int NumeroRemessa { get; set; }
        bool EhRemessa { get; set; }
        bool EhGeracao { get; set; }
        string LocalDePagamento { get; set; }
        string InstrucaoDeBoleto { get; set; }
        bool UsarImagemBancoCustomizada { get; set; }
        int ArquivoImagemCustomizadaBanco { get; set; }
        string ArquivoLogotipo { get; set; }
        List<DocumentoCobranca> DocumentosCobranca { get; set; }
        /// <summary>
        /// Unlike DocumentosCobranca, this list and OcorrenciasCobranca have no setter, so callers
        /// add to the existing instance instead of replacing it.
        /// </summary>
        List<DocumentoDebitoCc> DocumentosDebitoCc { get; }
        ICarteira Carteira { get; set; }
        IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        IImagem ImagemCampanha { get; set; }
        CorrespondenteBancarioEnum CorrespondenteBancarioEnum { get; set; }
        bool AlterarBeneficiarioBoleto { get; set; }
        string IdentificacaoBeneficiarioBoleto { get; set; }
        string LayoutDeBoleto { get; set; }
        IImagem LogoDoBanco { get; set; }
        List<OcorrenciaCobranca> OcorrenciasCobranca { get; }
        string OutrasInformacoes1 { get; set; }
        string OutrasInformacoes2 { get; set; }
        string OutrasInformacoes3 { get; set; }
        ModalidadeDeBoletoEnum ModalidadeDeCobranca { get; set; }
        bool HabilitarDescontoAvancado { get; set; }
        bool DescontoPorDiaDeAntecipacao { get; set; }
        /// <summary>
        /// A MemoryStream is read from its current Position, so a reused layout stream may need
        /// rewinding before each read.
        /// </summary>
        MemoryStream LayoutDeBoletoStream { get; set; }
        TipoDeDescontoAvancadoEnum DescontoAvancado1Enum { get; set; }
        TipoDeDescontoAvancadoEnum DescontoAvancado2Enum { get; set; }
        TipoDeDescontoAvancadoEnum DescontoAvancado3Enum { get; set; }
        bool GerarQrCodePix { get; set; }
        string SacadorAvalistaLicenca { get; set; }
        bool EhImpressaoCarne { get; set; }
        string ConvenioCheque { get; set; }
        string AgenciaEntrega { get; set; }
        string CampoNomeCedenteRemessa { get; }
        string NumeroDoContratoVendor { get; set; }
		decimal TaxaComprador { get; set; }
		decimal TaxaVendedor { get; set; }
        FormaPagamentoIofVendorEnum FormaPagamentoIofVendor { get; set; }

		void CarregarLicenca();
        /// <summary>
        /// The progress callback is optional and defaults to null, so callers may omit it.
        /// </summary>
        void LeiaArquivoDeRetorno(string nomeELocalDoArquivo, Action<int, int, string> progresso = null);
        void GeraArquivoDeRemessa(string nomeELocalDoArquivo);
        void CalcularBoleto(List<DocumentoCobranca> documentosCobranca);
        /// <summary>
        /// Results are keyed by the document objects themselves, so lookups depend on
        /// DocumentoCobranca's equality.
        /// </summary>
        Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca);
        void AtribuirCamposCustomizados(List<IMeusCampos> meusCampos);
        void AtribuirBanco(string bancoCodigo, string bancoNumero, string bancoNome);
        void AtribuiLogoDoBanco(string bancoNumero, string caminhoPadrao);
    }
}
