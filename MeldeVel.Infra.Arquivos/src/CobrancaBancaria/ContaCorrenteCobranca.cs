/*
 * Holds one bank collection account's settings and billing documents, and drives layout-specific
 * handlers that read return files, generate remittance files and calculate or render boletos. Each
 * job finds the layout whose CodigoDoLayout equals LayoutDeCobranca, asks a factory for a handler,
 * and hands this instance to it as ContaCorrenteCobranca, so the handler works on this object's
 * state. Before boletos are calculated or printed, each document is stamped in place with bank
 * number, assignor, split account data, beneficiary text, wallet code, discount and images.
 * CarregarLicenca needs BancoNumero (set through AtribuirBanco) and Carteira to be set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public class ContaCorrenteCobranca : IContaCorrenteCobranca
    {
        /// <summary>
        /// Supplies the images folder, either the default one or the custom images extracted for
        /// ArquivoImagemCustomizadaBanco.
        /// </summary>
        private readonly ITodasAsImagensCobranca _todasAsImagensCobranca;

        /// <summary>
        /// The lists start empty so documents can be added at once, and the getter-only
        /// CampoNomeCedenteRemessa can only be given its fixed value here.
        /// </summary>
        public ContaCorrenteCobranca(ITodasAsImagensCobranca todasAsImagensCobranca)
        {
            _todasAsImagensCobranca = todasAsImagensCobranca;
            DocumentosCobranca = new List<DocumentoCobranca>();
            DocumentosDebitoCc = new List<DocumentoDebitoCc>();
            OcorrenciasCobranca = new List<OcorrenciaCobranca>();
            CampoNomeCedenteRemessa = "NomeCedenteRemessa";
        }

        /// <summary>
        /// Matched against CodigoDoLayout in all three handler lookups; when nothing matches,
        /// FirstOrDefault hands null to the factory.
        /// </summary>
        public string LayoutDeCobranca { get; set; }
        public string ArquivoLogotipo { get; set; }
        public List<DocumentoCobranca> DocumentosCobranca { get; set; }
        public List<DocumentoDebitoCc> DocumentosDebitoCc { get; internal set; }
        public ICarteira Carteira { get; set; }
        public string NomeArquivo { get; internal set; }
        /// <summary>
        /// Banco, BancoNumero and BancoNome are set together through AtribuirBanco.
        /// </summary>
        public string Banco { get; internal set; }
        public string BancoNumero { get; internal set; }
        public string BancoNome { get; internal set; }
        public IEntidadeBancaria Cedente { get; set; }
        public IIdentificacaoDaContaCorrente ContaCedente { get; set; }
        public string InicioNossoNumero { get; set; }
        public string FimNossoNumero { get; set; }
        public string UltimoNossoNumero { get; set; }
        public string CodigoConvenio { get; set; }
        public string AcaoRemessa { get; set; }
        /// <summary>
        /// When this or EhGeracao is true, CarregarLicenca stops after loading the wallet and
        /// AtribuiLogoDoBanco returns at once, so no image file is read or copied.
        /// </summary>
        public bool EhRemessa { get; set; }
        public bool EhGeracao { get; set; }
        public string LocalDePagamento { get; set; }
        public string InstrucaoDeBoleto { get; set; }
        /// <summary>
        /// True selects the custom image set identified by ArquivoImagemCustomizadaBanco instead of
        /// the default images folder.
        /// </summary>
        public bool UsarImagemBancoCustomizada { get; set; }
        public int ArquivoImagemCustomizadaBanco { get; set; }
        public DateTime DataDoArquivo { get; internal set; }
        public int NumeroRemessa { get; set; }
        /// <summary>
        /// Filled only by CarregarLicenca, from the matched layout.
        /// </summary>
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; private set; }
        public IImagem ImagemCampanha { get; set; }
        public CorrespondenteBancarioEnum CorrespondenteBancarioEnum { get; set; }
        /// <summary>
        /// When true, IdentificacaoBeneficiarioBoleto is used verbatim for both beneficiary texts
        /// instead of the text composed from the assignor's data.
        /// </summary>
        public bool AlterarBeneficiarioBoleto { get; set; }
        public string IdentificacaoBeneficiarioBoleto { get; set; }
        public string LayoutDeBoleto { get; set; }
        public IImagem LogoDoBanco { get; set; }
        public IImagem Logomarca { get; set; }
        private List<IMeusCampos> CamposCustomizados { get; set; }
        public List<OcorrenciaCobranca> OcorrenciasCobranca { get; private set; }
        public string OutrasInformacoes1 { get; set; }
        public string OutrasInformacoes2 { get; set; }
        public string OutrasInformacoes3 { get; set; }
        public ModalidadeDeBoletoEnum ModalidadeDeCobranca { get; set; }
        public bool HabilitarDescontoAvancado { get; set; }
        public bool DescontoPorDiaDeAntecipacao { get; set; }
        public MemoryStream LayoutDeBoletoStream { get; set; }
        public TipoDeDescontoAvancadoEnum DescontoAvancado1Enum { get; set; }
        public TipoDeDescontoAvancadoEnum DescontoAvancado2Enum { get; set; }
        public TipoDeDescontoAvancadoEnum DescontoAvancado3Enum { get; set; }
        public bool GerarQrCodePix { get; set; }
        public string SacadorAvalistaLicenca { get; set; }
        public bool EhImpressaoCarne { get; set; }
        public string ConvenioCheque { get; set; }
        public string AgenciaEntrega { get; set; }
        public string CampoNomeCedenteRemessa { get; }
        public string NumeroDoContratoVendor { get; set; }
        public decimal TaxaComprador { get; set; }
        public decimal TaxaVendedor { get; set; }
        public FormaPagamentoIofVendorEnum FormaPagamentoIofVendor { get; set; }

        /// <summary>
        /// The reader gets this instance as its account; afterwards only the bare file name is
        /// kept, e.g. a path ending in "ret\CB01.RET" gives "CB01.RET", and the file date is copied
        /// from the account the reader returns.
        /// </summary>
        public void LeiaArquivoDeRetorno(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            var baseLeitorDeArquivosCobranca = ObtenhaLeitorDeArquivo();
            IContaCorrenteCobranca contaBancaria = baseLeitorDeArquivosCobranca.LeiaArquivo(nomeELocalDoArquivo, progresso);
            NomeArquivo = Path.GetFileName(nomeELocalDoArquivo);
            DataDoArquivo = contaBancaria.DataDoArquivo;
        }

        /// <summary>
        /// Documents are calculated before the generator runs, so the remittance file is built from
        /// documents that already carry the account data and the boleto results.
        /// </summary>
        public void GeraArquivoDeRemessa(string nomeELocalDoArquivo)
        {
            CalcularBoleto(DocumentosCobranca);
            BaseGerarArquivoRemessaCobranca baseGerarArquivoRemessaCobranca = ObtenhaGeradorDeArquivoDeRemessa();
            baseGerarArquivoRemessaCobranca.GereArquivo(nomeELocalDoArquivo);
        }

        /// <summary>
        /// Gets the processor, stamps the account data onto every document, then lets the processor
        /// calculate them.
        /// </summary>
        public void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            BaseProcessadorDeBoleto baseProcessadorDeBoleto = ObterBoletoDeCobranca();
            AtualizarDadosNoDocumentoDeCobranca(documentosCobranca);
            baseProcessadorDeBoleto.CalcularBoleto(documentosCobranca);
        }

        /// <summary>
        /// Splits "number-digit" text, e.g. agency "1234-5" gives 1234 and 5. Split always yields
        /// at least one element, so without a hyphen the whole text becomes the number and the
        /// digit falls back to the existing digit property. With more hyphens, as in "12-3-4", only
        /// "12" and "3" are kept.
        /// </summary>
        private IIdentificacaoDaContaCorrente ObterContaCorrenteCedenteFormatada(IIdentificacaoDaContaCorrente contaCedente)
        {
            var dadosDaAgencia = contaCedente.NumeroDaAgencia.Split('-');
            var dadosDaConta = contaCedente.NumeroDaConta.Split('-');
            return new IdentificacaoDaContaCorrente()
            {
                CodigoDoBanco = contaCedente.CodigoDoBanco,
                NumeroDaAgencia = dadosDaAgencia.Length > 0 ? dadosDaAgencia[0] : contaCedente.NumeroDaAgencia,
                DigitoVerificadorDaAgencia = dadosDaAgencia.Length > 1 ? dadosDaAgencia[1] : contaCedente.DigitoVerificadorDaAgencia,
                NumeroDaConta = dadosDaConta.Length > 0 ? dadosDaConta[0] : contaCedente.NumeroDaConta,
                DigitoVerificadorDaConta = dadosDaConta.Length > 1 ? dadosDaConta[1] : contaCedente.DigitoVerificadorDaConta
            };
        }

        /// <summary>
        /// Same preparation as CalcularBoleto, but returns one stream per document for printing.
        /// </summary>
        public Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            BaseProcessadorDeBoleto baseProcessadorDeBoleto = ObterBoletoDeCobranca();
            AtualizarDadosNoDocumentoDeCobranca(documentosCobranca);
            return baseProcessadorDeBoleto.ObterBoletoParaImpressao(documentosCobranca);
        }

        /// <summary>
        /// Each document is changed in place. Its Cedente is replaced by a copy of the account's
        /// unless UsarDadoFiscalFilialNota is set, in which case the document keeps its own
        /// assignor, which then feeds the beneficiary text. Replace makes a single pass, so "A,,B"
        /// becomes "A,B" but ",,," only becomes ",,". Carteira must not be null here.
        /// </summary>
        private void AtualizarDadosNoDocumentoDeCobranca(List<DocumentoCobranca> documentosCobranca)
        {
            documentosCobranca.ForEach(doc =>
            {
                doc.NumeroBanco = BancoNumero;
                if (!doc.UsarDadoFiscalFilialNota)
                {
                    doc.Cedente = Cedente.Copy();
                }
                doc.ContaCorrenteCedente = ObterContaCorrenteCedenteFormatada(ContaCedente);
                doc.IdentificacaoBeneficiarioBoleto = ObteBeneficiarioDoBoleto(doc).Replace(",,", ",");
                doc.IdentificacaoBeneficiarioRecibo = ObteBeneficiarioDoBoleto(doc).Replace(",,", ",");
                doc.Carteira = this.Carteira.Codigo;
                FormatarDesconto(doc);
                doc.LogoDoBanco = LogoDoBanco;
                doc.ImagemCampanha = ImagemCampanha;
                doc.Logomarca = Logomarca;
            });
        }

        /// <summary>
        /// Only discount messages meant for the remittance file, or for both boleto and remittance,
        /// count. Ordering by Ordem makes FirstOrDefault pick the lowest Ordem when several
        /// messages have Codigo 1. With no such message, ValorDesconto keeps its earlier value.
        /// </summary>
        private void FormatarDesconto(DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            List<IMensagem> descontos = documentoCobranca.Mensagens.Where(m => m.TipoEnum == TipoMensagemEnum.Desconto && tipoDestino.Contains(m.DestinoEnum)).OrderBy(x => x.Ordem).ToList();
            if (!descontos.Any()) return;
            var desc1 = descontos.FirstOrDefault(d => d.Codigo == 1);
            if (desc1 != null)
            {
                documentoCobranca.ValorDesconto = desc1.Valor;
            }
        }

        /// <summary>
        /// The composed form reads "NAME  CNPJ:doc  street, number, complement, CEP: zip -
        /// district, city - UF". Without a complement it becomes "number,  CEP:", with a doubled
        /// space. The name is upper-cased, but the other fields are used as they are.
        /// </summary>
        private string ObteBeneficiarioDoBoleto(DocumentoCobranca documento)
        {
            string complemento = (!string.IsNullOrEmpty(documento.Cedente.ComplementoDoEndereco) ? documento.Cedente.ComplementoDoEndereco + "," : "");
            return AlterarBeneficiarioBoleto ? IdentificacaoBeneficiarioBoleto : documento.Cedente.Nome.ToUpper() + "  CNPJ:" + documento.Cedente.CnpjCpf + "  " + documento.Cedente.Endereco + ", " + documento.Cedente.NumeroDoEndereco + ", " + complemento + " CEP: " + documento.Cedente.Cep + " - " + documento.Cedente.BairroDoFavorecido + ", " + documento.Cedente.Cidade + " - " + documento.Cedente.Uf;
        }

        /// <summary>
        /// The wallet is replaced by the layout's wallet whose Codigo equals the current one, or by
        /// null if none matches. The images folder is resolved once and passed to
        /// AtribuiLogoDoBanco, which resolves the folder itself only when given an empty path.
        /// </summary>
        public void CarregarLicenca()
        {
            if (string.IsNullOrEmpty(BancoNumero)) throw new Exception("Banco não informado para ser carregada a licença!");
            BaseProcessadorDeBoleto baseProcessadorDeBoleto = ObterBoletoDeCobranca();
            PropriedadeDaLicenca = baseProcessadorDeBoleto.LayoutBancario.PropriedadeDaLicenca;
            ICarteira carteira = baseProcessadorDeBoleto.LayoutBancario.Carteiras.FirstOrDefault(c => c.Codigo == Carteira.Codigo);
            Carteira = carteira;
            if (EhGeracao || EhRemessa) return;
            string pastaImagens = UsarImagemBancoCustomizada
                ? _todasAsImagensCobranca.ExtrairImagensCustomizadasERetornarCaminho(ArquivoImagemCustomizadaBanco)
                : _todasAsImagensCobranca.ObterCaminhoDasImagens();
            // The logo is copied into the images folder, overwriting a same-named file, only when
            // the two files differ. It is then read from the copy. If ArquivoLogotipo does not
            // exist, Logomarca keeps its earlier value.
            if (ArquivoLogotipo.VerificaSeOArquivoExiste())
            {
                string nomeArquivo = new FileInfo(ArquivoLogotipo).Name;
                nomeArquivo = Path.Combine(pastaImagens, nomeArquivo);
                if (!ArquivoLogotipo.VerificaSeOsArquivosSaoIguais(nomeArquivo)) File.Copy(ArquivoLogotipo, nomeArquivo, true);
                byte[] conteudo = File.ReadAllBytes(nomeArquivo);
                Logomarca = new Imagem() { Conteudo = conteudo, Arquivo = nomeArquivo };
            }
            // ImagemCampanha must be non-null here. It is rebuilt from the copied file, keeping
            // its Altura and Largura.
            if (ImagemCampanha.Arquivo.VerificaSeOArquivoExiste())
            {
                string nomeArquivo = new FileInfo(ImagemCampanha.Arquivo).Name;
                nomeArquivo = Path.Combine(pastaImagens, nomeArquivo);
                if (!ImagemCampanha.Arquivo.VerificaSeOsArquivosSaoIguais(nomeArquivo)) File.Copy(ImagemCampanha.Arquivo, nomeArquivo, true);
                byte[] conteudo = File.ReadAllBytes(nomeArquivo);
                ImagemCampanha = new Imagem() { Conteudo = conteudo, Arquivo = nomeArquivo, Altura = ImagemCampanha.Altura, Largura = ImagemCampanha.Largura };
            }
            // Runs last and throws if the bank's logo file is missing.
            AtribuiLogoDoBanco(BancoNumero, pastaImagens);
        }

        public void AtribuirCamposCustomizados(List<IMeusCampos> meusCampos)
        {
            // Stores the caller's list itself; later changes to that list are seen here.
            CamposCustomizados = meusCampos;
        }

        public void AtribuirBanco(string bancoCodigo, string bancoNumero, string bancoNome)
        {
            Banco = bancoCodigo;
            BancoNumero = bancoNumero;
            BancoNome = bancoNome;
        }

        /// <summary>
        /// The file name is the part of bancoNumero before the first hyphen plus ".jpg". For
        /// example, "001-9" with folder F gives F/001.jpg. A missing file throws with both the path
        /// and the bank number in the message.
        /// </summary>
        public void AtribuiLogoDoBanco(string bancoNumero, string caminhoPadrao)
        {
            if (EhRemessa || EhGeracao) return;
            if (string.IsNullOrEmpty(caminhoPadrao))
            {
                caminhoPadrao = UsarImagemBancoCustomizada ? _todasAsImagensCobranca.ExtrairImagensCustomizadasERetornarCaminho(ArquivoImagemCustomizadaBanco) : _todasAsImagensCobranca.ObterCaminhoDasImagens();
            }
            string arquivo = (Path.Combine(caminhoPadrao, bancoNumero.Split('-')[0]) + ".jpg");
            if (!arquivo.VerificaSeOArquivoExiste())
            {
                throw new Exception("Arquivo [" + arquivo + "] de logo do banco [" + bancoNumero + "] não encontrado!");
            }
            byte[] conteudo = File.ReadAllBytes(arquivo);
            LogoDoBanco = new Imagem() { Arquivo = arquivo, Conteudo = conteudo };
        }

        private BaseLeitorDeArquivosCobranca ObtenhaLeitorDeArquivo()
        {
            // The layout list is rebuilt on every call, and the reader is created from the shared
            // factory instance.
            LeitoresDeArquivosCobranca leitoresDeArquivosCobranca = LeitoresDeArquivosCobranca.ObtenhaInstancia();
            LayoutsDeCobranca layoutsDeCobranca = new LayoutsDeCobranca();
            ILayoutDeCobranca layoutDeCobranca = layoutsDeCobranca.ObterTodosOsLayouts().FirstOrDefault(c => c.CodigoDoLayout == LayoutDeCobranca);
            BaseLeitorDeArquivosCobranca manipuladorDeArquivoDeRetorno = leitoresDeArquivosCobranca.CrieManipuladorDeArquivo(layoutDeCobranca);
            manipuladorDeArquivoDeRetorno.ContaCorrenteCobranca = this;
            return manipuladorDeArquivoDeRetorno;
        }

        private BaseGerarArquivoRemessaCobranca ObtenhaGeradorDeArquivoDeRemessa()
        {
            // Same lookup as the return-file reader, but the handler comes from the remittance
            // factory.
            RemessaDeCobranca geradorDeRemessas = RemessaDeCobranca.ObtenhaInstancia();
            LayoutsDeCobranca layoutsDeCobranca = new LayoutsDeCobranca();
            ILayoutDeCobranca layoutDeCobranca = layoutsDeCobranca.ObterTodosOsLayouts().FirstOrDefault(c => c.CodigoDoLayout == LayoutDeCobranca);
            BaseGerarArquivoRemessaCobranca manipuladorDeArquivos = geradorDeRemessas.CrieManipuladorDeArquivo(layoutDeCobranca);
            manipuladorDeArquivos.ContaCorrenteCobranca = this;
            return manipuladorDeArquivos;
        }

        private BaseProcessadorDeBoleto ObterBoletoDeCobranca()
        {
            LayoutsDeCobranca layoutsDeCobranca = new LayoutsDeCobranca();
            ILayoutDeCobranca layoutDeCobranca = layoutsDeCobranca.ObterTodosOsLayouts().FirstOrDefault(c => c.CodigoDoLayout == LayoutDeCobranca);
            // This instance goes both to the factory and to the handler, and the single layout is
            // wrapped in a one-element list.
            ProcessadorDeBoleto processadorDeBoleto = ProcessadorDeBoleto.ObtenhaInstancia(this);
            var manipuladorDeBoleto = processadorDeBoleto.CrieManipuladorDeProcessador(new List<ILayoutBancario> { layoutDeCobranca });
            manipuladorDeBoleto.ContaCorrenteCobranca = this;
            return manipuladorDeBoleto;
        }
    }
}
