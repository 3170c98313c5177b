/*
 * ObterContaCorrente is the main path. It picks the modality's licence and lets
 * ObterPropriedadeDaLicenca refuse it when it yields no layout. It then picks the return or
 * remittance layout through ObterLayout and fills a ContaCorrenteCobranca from the contract. Last,
 * it sets the bank and loads the licence, refusing a wallet the layout lacks. ObterLicencaBanco
 * fetches licences from the licence server and marks them OrigemBanco, the only kind
 * ObterPropriedadeDaLicenca accepts. Layout lists are rebuilt on each lookup, and the only state
 * kept is the injected services and one licence-server client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LicenseControlLib;
using LicenseControlLib.ApiRequests;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;

namespace MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts
{
    /// <summary>
    /// Builds the billing account of a contract for a modality: the licence of that modality
    /// gives the bank's layout and wallet, the contract its account, numbers and slip options, and
    /// the contract's company the beneficiary. A licence that cannot be read allows nothing.
    /// </summary>
    public class ServicoDeContaCorrente : IServicoDeContaCorrente
    {
        private readonly ITodasAsImagensCobranca _todasAsImagensCobranca;
        private readonly IServicoDeFilial _servicoDeFilial;
        /// <summary>
        /// One client per service instance, used only by ObterLicencaBanco.
        /// </summary>
        private readonly ServidorDeLicencaApi _servidorDeLicenca = new ServidorDeLicencaApi();

        public ServicoDeContaCorrente(ITodasAsImagensCobranca todasAsImagensCobranca, IServicoDeFilial servicoDeFilial)
        {
            _todasAsImagensCobranca = todasAsImagensCobranca;
            _servicoDeFilial = servicoDeFilial;
        }

        /// <summary>
        /// Runs in order: licence check, layout, account, then AtribuirBanco and CarregarLicenca,
        /// which decide the final Carteira. An explicit licence wins over the contract's. The
        /// return layout is chosen only when processarOsArquivosRemessaRetorno is true and
        /// ehRemessa is false, so AdicionarRetorno, which passes neither, gets the remittance
        /// layout.
        /// </summary>
        public IContaCorrenteCobranca ObterContaCorrente(ContratoBancario contratoBancario, int modalidadeId, bool ehRemessa = false,
            string acaoDaRemessa = null, bool ehGeracao = false, ContratoBancarioLicenca licenca = null,
            bool processarOsArquivosRemessaRetorno = false)
        {
            // With no licence of the modality, an empty one of it, which the check refuses.
            licenca = licenca ?? contratoBancario.Licencas?.FirstOrDefault(l => l.ModalidadeId == modalidadeId)
                              ?? new ContratoBancarioLicenca { ModalidadeId = modalidadeId };
            // Throws when the contract has no licence for the modality or its licence allows nothing.
            ObterPropriedadeDaLicenca(contratoBancario, null, licenca, true);
            // The return file is read with the return layout; slips and remittances use the remittance layout.
            var layout = ObterLayout(processarOsArquivosRemessaRetorno && !ehRemessa ? contratoBancario.LayoutDeRetorno : contratoBancario.LayoutDeRemessa,
                                     licenca, contratoBancario.BancoNumero)
                         ?? throw new Exception($"Layout do contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] não encontrado para o banco [{contratoBancario.BancoNumero}].");
            // Only a remittance takes the contract's separate remittance agency and account, and
            // only when CedenteArquivoDiferenteBoleto is set; slips keep Agencia and Conta.
            var remessaEmOutraConta = ehRemessa && contratoBancario.CedenteArquivoDiferenteBoleto;

            var contaCorrente = new ContaCorrenteCobranca(_todasAsImagensCobranca)
            {
                LayoutDeCobranca = layout.CodigoDoLayout,
                Cedente = ObterCedenteEmpresa(contratoBancario.EmpresaLocal),
                ContaCedente = new IdentificacaoDaContaCorrente
                {
                    CodigoDoBanco = contratoBancario.BancoNumero,
                    NumeroDaAgencia = remessaEmOutraConta ? contratoBancario.AgenciaCedenteRemessa : contratoBancario.Agencia,
                    NumeroDaConta = remessaEmOutraConta ? contratoBancario.ContaCedenteRemessa : contratoBancario.Conta
                },
                InicioNossoNumero = contratoBancario.NossoNumeroInicial,
                FimNossoNumero = contratoBancario.NossoNumeroFinal,
                UltimoNossoNumero = contratoBancario.ProximoNossoNumero,
                CodigoConvenio = contratoBancario.Convenio,
                AcaoRemessa = acaoDaRemessa,
                NumeroRemessa = contratoBancario.SequenciaDeRemessa,
                EhRemessa = ehRemessa,
                // Files being processed need no images, as for a generation.
                EhGeracao = ehGeracao || processarOsArquivosRemessaRetorno,
                LocalDePagamento = contratoBancario.LocalDoPagamento,
                InstrucaoDeBoleto = contratoBancario.InstrucoesParaBoleto,
                UsarImagemBancoCustomizada = contratoBancario.UsarImagemBancoCustomizada,
                ArquivoImagemCustomizadaBanco = contratoBancario.ArquivoImagemCustomizadaBanco,
                ArquivoLogotipo = contratoBancario.DiretorioLogomarcaEmpresa,
                ImagemCampanha = new Imagem
                {
                    Arquivo = contratoBancario.DiretorioImagemCampanha,
                    Altura = contratoBancario.ImagemCampanhaAltura,
                    Largura = contratoBancario.ImagemCampanhaLargura
                },
                CorrespondenteBancarioEnum = contratoBancario.BancoCorrespondenteEnum,
                AlterarBeneficiarioBoleto = contratoBancario.AlterarBeneficiarioBoleto,
                IdentificacaoBeneficiarioBoleto = contratoBancario.IdentificacaoBeneficiarioBoleto,
                LayoutDeBoleto = contratoBancario.LayoutDoBoleto,
                LayoutDeBoletoStream = contratoBancario.LayoutsBoleto?.FirstOrDefault(l => l.NomeFormato == contratoBancario.LayoutDoBoleto)?.FormatoStream,
                OutrasInformacoes1 = contratoBancario.OutrasInformacoes1,
                OutrasInformacoes2 = contratoBancario.OutrasInformacoes2,
                OutrasInformacoes3 = contratoBancario.OutrasInformacoes3,
                ModalidadeDeCobranca = (ModalidadeDeBoletoEnum)modalidadeId,
                HabilitarDescontoAvancado = contratoBancario.HabilitarDescontoAvancado,
                DescontoPorDiaDeAntecipacao = contratoBancario.DescontoPorDiaDeAntecipacao,
                DescontoAvancado1Enum = contratoBancario.DescontoAvancado1Enum,
                DescontoAvancado2Enum = contratoBancario.DescontoAvancado2Enum,
                DescontoAvancado3Enum = contratoBancario.DescontoAvancado3Enum,
                GerarQrCodePix = contratoBancario.GerarQrCodePix,
                SacadorAvalistaLicenca = licenca.SacadorAvalista,
                ConvenioCheque = contratoBancario.ParametroCustodiaDeCheque?.ConvenioCheque,
                // CarregarLicenca swaps this for the layout's wallet of the same code.
                Carteira = new Carteira
                {
                    Codigo = string.IsNullOrEmpty(licenca.CarteiraCodigo) ? layout.Carteiras.FirstOrDefault()?.Codigo : licenca.CarteiraCodigo,
                    Nome = licenca.CarteiraNome
                }
            };
            contaCorrente.AtribuirBanco(contratoBancario.BancoNumero, contratoBancario.BancoNumero, contratoBancario.BancoNome);
            // Carteira is checked after the licence is loaded, because loading can replace it;
            // when the licence has no wallet code, the layout's first wallet code was used above.
            contaCorrente.CarregarLicenca();
            if (contaCorrente.Carteira == null)
                throw new Exception($"Carteira [{licenca.CarteiraCodigo}] da licença não existe no layout [{layout.CodigoDoLayout}].");
            return contaCorrente;
        }

        public IEntidadeBancaria ObterCedenteEmpresa(EmpresaLocal empresaLocal)
        {
            // The beneficiary is the branch entity for the company's branch code, and a null
            // company throws here, including when ObterLicencaBanco is the caller.
            if (empresaLocal == null) throw new Exception("Empresa do contrato não informada para obter o beneficiário.");
            return _servicoDeFilial.ObterEntidadeFilial(empresaLocal.CodigoDaFilial, null);
        }

        /// <summary>
        /// Returns the labels, masks and lists described by the licence's layout, or an empty
        /// property object when there is no layout; with validarLicenca set, it throws instead of
        /// returning empty.
        /// </summary>
        public ContratoBancarioPropriedadeDaLicenca ObterPropriedadeDaLicenca(ContratoBancario contratoBancario, string caminhoDaLicenca = null,
            ContratoBancarioLicenca licenca = null, bool validarLicenca = false)
        {
            // With no licence passed, it takes the contract's licence for the contract's own
            // ModalidadeId, else its first licence, else null; a null contract leaves it null.
            licenca = licenca ?? contratoBancario?.Licencas?.FirstOrDefault(l => l.ModalidadeId == contratoBancario.ModalidadeId)
                              ?? contratoBancario?.Licencas?.FirstOrDefault();
            var propriedade = new ContratoBancarioPropriedadeDaLicenca();
            // A licence file has no reader here, so it is not licensed: the properties stay empty.
            var layout = licenca != null && licenca.OrigemBanco ? ObterLayout(licenca.LayoutRemessa, licenca, contratoBancario?.BancoNumero) : null;
            // The layout is null when there is no licence, when the licence is not OrigemBanco, or
            // when nothing matches its LayoutRemessa and bank.
            if (layout == null)
            {
                // The modality in the message comes from the licence when there is one, otherwise
                // from the contract.
                if (validarLicenca)
                    throw new Exception($"Contrato [{contratoBancario?.Codigo} - {contratoBancario?.Descricao}] sem licença válida para a modalidade [{licenca?.ModalidadeEnum.ToString() ?? contratoBancario?.ModalidadeEnum.ToString()}].");
                return propriedade;
            }

            // Values are copied into a new object, so the layout's own property object is never
            // returned.
            var daLicenca = layout.PropriedadeDaLicenca;
            propriedade.TemOutrasInformacoes = daLicenca.TemOutrasInformacoes;
            propriedade.OutrasInformacao1Label = daLicenca.OutrasInformacao1Label;
            propriedade.OutrasInformacao1Mascara = daLicenca.OutrasInformacao1Mascara;
            propriedade.OutrasInformacao2Label = daLicenca.OutrasInformacao2Label;
            propriedade.OutrasInformacao2Mascara = daLicenca.OutrasInformacao2Mascara;
            propriedade.OutrasInformacao3Label = daLicenca.OutrasInformacao3Label;
            propriedade.OutrasInformacao3Mascara = daLicenca.OutrasInformacao3Mascara;
            propriedade.AgenciaLabel = daLicenca.AgenciaLabel;
            propriedade.AgenciaMascara = daLicenca.AgenciaMascara;
            propriedade.ContaLabel = daLicenca.ContaLabel;
            propriedade.ContaMascara = daLicenca.ContaMascara;
            propriedade.ConvenioLabel = daLicenca.ConvenioLabel;
            propriedade.ConvenioMascara = daLicenca.ConvenioMascara;
            propriedade.NossoNumeroMascara = daLicenca.NossoNumeroMascara;
            propriedade.NomeDoCedente = daLicenca.DescricaoDoCedente;
            propriedade.BancoCodigo = daLicenca.BancoCodigo;
            propriedade.BancoNumero = daLicenca.BancoNumero;
            propriedade.TemSacadorAvalista = daLicenca.TemSacadorAvalista;
            propriedade.AlterarBeneficiario = daLicenca.AlterarBeneficiario;
            propriedade.HabilitaChavePix = daLicenca.HabilitaChavePix;
            propriedade.NaoHabilitaJurosMes = daLicenca.NaoHabilitaJurosMes;
            // The modality comes from the licence, not from the layout.
            propriedade.ModalidadeDeBoleto = licenca.ModalidadeEnum;
            // Null lists from the layout become empty lists, and the remittance and return lists
            // each hold just this layout's code.
            propriedade.LayoutsDeBoleto = layout.FormatosDeBoleto?.ToList() ?? new List<string>();
            propriedade.LayoutsDeRemessa = new List<string> { layout.CodigoDoLayout };
            propriedade.LayoutsDeRetorno = new List<string> { layout.CodigoDoLayout };
            propriedade.Documentos = layout.ObterEspecieDocumento()?.ToList() ?? new List<KeyValuePair<string, string>>();
            propriedade.AcoesDeRemessa = layout.ObterAcoesRemessa()?.ToList() ?? new List<KeyValuePair<string, string>>();
            return propriedade;
        }

        /// <summary>
        /// Asks the licence server for the bank licences of the company's tax ID and keeps those of
        /// the bank ("756" or "756-0"; all with no bank), each as a licence from the bank.
        /// </summary>
        public List<ContratoBancarioLicenca> ObterLicencaBanco(EmpresaLocal empresaLocal, string bancoNumero, bool ignorarErroDoPortal = false)
        {
            // The tax ID comes from the company's branch entity, so a null company throws before
            // any request is made.
            var requisicao = new RequisicaoDaLicenca(new DadosDoAmbiente { ProductName = Seguranca.ProdutoNome })
            {
                Cnpj = ObterCedenteEmpresa(empresaLocal).CnpjCpf
            };
            List<ContratoBancarioLicenca> licencas;
            // The catch filter fires only when ignorarErroDoPortal is true and then gives an empty
            // list; otherwise the failure reaches the caller.
            try
            {
                // Posts to the licencas/bancos endpoint and reads back a list of licences.
                licencas = _servidorDeLicenca.Enviar<List<ContratoBancarioLicenca>>("licencas/bancos", requisicao);
            }
            catch (Exception) when (ignorarErroDoPortal)
            {
                return new List<ContratoBancarioLicenca>();
            }

            // Only the trimmed part before the first dash is compared: "756-0" and " 756 " both
            // give "756". A null bank keeps every licence.
            var banco = bancoNumero?.Split('-')[0].Trim();
            // A null reply counts as no licences, and a licence with a null BancoCodigo matches
            // only when no bank was asked for.
            var doBanco = (licencas ?? new List<ContratoBancarioLicenca>())
                .Where(l => string.IsNullOrEmpty(banco) || l.BancoCodigo?.Split('-')[0].Trim() == banco).ToList();
            // OrigemBanco is what lets ObterPropriedadeDaLicenca look up a layout for these
            // licences.
            doBanco.ForEach(l => l.OrigemBanco = true);
            return doBanco;
        }

        /// <summary>
        /// The layout of that code ("756_CNAB240"), or of that name for the bank ("CNAB240" of
        /// bank 756); with no name, the bank's layout of the licence's modality.
        /// </summary>
        private static ILayoutDeCobranca ObterLayout(string nomeDoLayout, ContratoBancarioLicenca licenca, string bancoNumero)
        {
            var layouts = new LayoutsDeCobranca().ObterTodosOsLayouts();
            // The licence's bank wins over the contract's, and either is cut at the first dash.
            var banco = (string.IsNullOrEmpty(licenca?.BancoCodigo) ? bancoNumero : licenca.BancoCodigo)?.Split('-')[0].Trim();
            // With no bank at all this list is empty, so only an exact layout code can still
            // match.
            var doBanco = layouts.Where(l => banco != null && l.CodigosDeBanco.Contains(banco)).ToList();
            // A full code is searched across every bank's layouts before the bank-prefixed form,
            // which ignores case, so "cnab240" with bank 756 matches "756_CNAB240".
            if (!string.IsNullOrWhiteSpace(nomeDoLayout))
                return layouts.FirstOrDefault(l => l.CodigoDoLayout == nomeDoLayout)
                       ?? doBanco.FirstOrDefault(l => string.Equals(l.CodigoDoLayout, $"{banco}_{nomeDoLayout}", StringComparison.OrdinalIgnoreCase));
            // With no name, it takes the bank's layout for the licence's modality, else the bank's
            // first layout, else null; a null licence skips the modality match.
            return doBanco.FirstOrDefault(l => licenca != null && l.ModalidadeDeBoleto == licenca.ModalidadeEnum) ?? doBanco.FirstOrDefault();
        }
    }
}
