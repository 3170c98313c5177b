using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using MeldeVel.UI.Pagamentos.Bancos;

namespace MeldeVel.UI.Pagamentos
{
    partial class ContratosBancariosForm
    {
        private void FormatarContrato()
        {
            FormatChooseProjeto();
            PreencherComboVanIntegracaoApi();
            bancoCombo.EditValueChanged += BancoCombo_EditValueChanged;

            var bancos = _todosOsBancos.ObterTodos();
            var codigosDeMovimentoDeRemessa = _todosOsCodigosDeMovimentoDeRemessa.ObterTodos();
            var todosOsTipoDeEndereco = _todosOsTipoDeEndereco.ObterTodos();

            this.viewContratos.DefinirColunasCom<ContratoBancarioDePagamento>()
                .IncluirCampo(c => c.Codigo, "Código", false)
                .ComoNumerico().IncluirCampo(c => c.CodigoDoBanco, "N°", false)
  .ComoNumerico().IncluirCampo(c => c.Descricao, "Descrição", false)
  .IncluirCampo(c => c.CodigoDoBanco, "Banco", false)
  .ComoCombo(bancos, editor => editor.Codigo, editor => editor.Nome)
  .IncluirCampo(c => c.Inativo, "Inativo", false)
   .ComoBooleano().IncluirCampo(c => c.DataInativacao, "Data Inativação", false)
   .ComoDataHora();

            viewContratos.CustomDrawCell += ViewContratos_CustomDrawCell;

            var formatConditionInativo = new StyleFormatCondition(FormatConditionEnum.NotEqual, viewContratos.Columns["Inativo"], false, false, null, true);

            formatConditionInativo.Appearance.BackColor = Color.Red;

            viewContratos.FormatConditions.Add(formatConditionInativo);

            var bancosDaPlataforma = _servicoDoContrato.ObterBancosComLayouties().ToList();
            filialCombo.PreencherComboDeFilial(_todasAsFiliais);
            this.bancoCombo.PreencherComboDeBancos(bancosDaPlataforma);
            PreecherCodigosMovimentoRemessaCombo(codigosDeMovimentoDeRemessa);
            PreecherTipoDeEnderecoCombo(todosOsTipoDeEndereco);



            _formularioContrato = this.DefinirControlesPara<ContratoBancarioDePagamento>()
            .Para(c => c.Codigo, codigoEdit)
            .Para(c => c.DataCadastro, dataCriacaoEdit)
            .Para(c => c.Descricao, descricaoEdit)
            .Para(c => c.CodigoDoBanco, bancoCombo)
            .Para(c => c.Agencia, agenciaEdit)
            .Para(c => c.AgenciaDigito, agenciaDigitoEdit)
            .Para(c => c.ContaOperacao, contaOperacaoEdit)
            .Para(c => c.ContaCorrente, contaCorrenteEdit)
            .Para(c => c.ContaDigito, contaDigitoEdit)
            .Para(c => c.PaisDoBanco, paisBancoEdit)
            .Para(c => c.NumeroDoConvenio, convenioEdit)
            .Para(c => c.CodigoDaFilial, filialCombo)
            .Para(c => c.CodigoDoLayoutDaRemessa, layoutDaRemessaCombo)
            .Para(c => c.DiretorioPadraoDeRemessa, diretorioRemessaEdit)
            .Para(c => c.TemplateDoNomeDoArquivoDeRemessa, nomeDoArquivoEdit)
            .Para(c => c.DiretorioPadraoDoDeRetorno, diretorioRetornoEdit)
            .Para(c => c.CodigoDoLayoutDeRetorno, layoutRetornoCombo)
            .Para(c => c.SequencialDaProximaRemessa, sequencialDaRemessaEdit)
            .Para(c => c.PrefixoNrDocumento, prefixoNrDocumentoEdit)
            .Para(c => c.AgrupaBaixaTipoPag, agrupaBaixaChk)
            .Para(c => c.CodigoDoLayoutDeDda, layoutDdaCombo)
            .Para(c => c.SequenciaDiariaDoArquivoPorConvenio, sequenciaDiariaArquivoPorConverioChk)
            .Para(c => c.CodigoMovimentoRemessa, CodigoMovimentoRemessaCombo)
            .Para(c => c.CodigoDoTipoDeEndereco, TipoDeEnderecoCombo)
            .Para(c => c.UsarCnpjRaizNoDda, chkUsarCnpjRaizNoDda)
            .Para(c => c.RestringirProjeto, chkRestringirProjeto)
            .Para(c => c.Projeto, projetoEdit)
            .Para(c => c.FiltroParaArquivoDeRetorno, filtroParaArquivoDeRetornoEdit)
            .Para(c => c.ProcessaRetornoPeloServico, chkProcessaRetornoPeloServico)
            .Para(c => c.ParametroTransmissao, parametroTransmissaoEdit)
            .Para(c => c.NaoBloquearCodigoBarrasSegmentoGoverno, chkNaoBloquearCodigoBarrasSegmentoGoverno)
            .Para(c => c.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela, chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela)
            .Para(c => c.RestringirFilial, chkRestringirfilial)
            .Para(c => c.NaoBloquearCodigoBarrasSemValor, chkNaoBloquearCodigoBarrasSemValor)
            .Para(c => c.CreditoEmContaRealtime, chkCreditoEmContaRealtime)
            .Para(c => c.NaoBloquearBoletoVencido, chkNaoBloquearBoletoVencido)
            .Para(c => c.CodigoDoCompromisso, codigoDoCompromissoEdit)
            .Para(c => c.ProcessarBaixaIndividualRetorno, chkProcessarBaixaIndividualRetorno)
            .Para(c => c.ItemDeFormularioPadrao, itemDeFormularioCombo)
            .Para(c => c.AtribuirProjetoDocumentoPagamento, chkAtribuirProjetoDocumentoPagamento)
            .Para(c => c.PermitirSomenteUmLoteNaRemessa, chkPermitirSomenteUmLoteNaRemessa)
            .Para(c => c.TipoProcessoAprovacaoPagamento, itemDeAprovacaoPagamentoCombo)
            .Para(c => c.NaoGerarSegmentoB, chkNaoGerarSegmentoB)
            .Para(c => c.PermitirPagamentoRetroativo, chkPermitirPagamentoRetroativo)
            .Para(c => c.ValidarCnpjDaEmpresaVinculoAutomaticoDda, chkValidarCnpjDaEmpresaVinculoAutomaticoDda)
            .Para(c => c.NaoGerarSegmentoJ52, chkNaoGerarSegmentoJ52)
            .Para(c => c.NaoImportarLotesDdaDeFiliaisNaoCadastradas, chkNaoImportarLotesDdaDeFiliaisNaoCadastradas)
            .Para(c => c.DiretorioPadraoDeDda, diretorioDdaEdit)
            .Para(c => c.FiltroParaArquivoDeDda, filtroParaArquivoDeDdaEdit)
            .Para(c => c.UtilizarServicoAutomatizacaoDda, chkUtilizarServicoAutomatizacaoDda)
            .Para(c => c.NumeroDiasParaVinculoDda, numeroDiasParaVinculoEdit)
            .Para(c => c.DiasParaBuscaAutomaticaDeDda, numeroDiasParaBuscaAutomaticaViaApiEdit)
            .Para(c => c.VinculoAutomaticoServicoDda, chkVinculoAutomaticoServicoDda)
            .Para(c => c.CodigoCei, codigoCeiEdit)
            .Para(c => c.TipoCompromisso, tipoCompromissoEdit)
            .Para(c => c.Inativo, chkInativa)
            .Para(p => p.PagamentoOnlineApi, chkPagamentoOnlineApi)
            .Para(p => p.ChaveAutenticacao1Api, edChaveAutenticacao1Api)
            .Para(p => p.ChaveAutenticacao2Api, edChaveAutenticacao2Api)
            .Para(p => p.ChaveAutenticacao3Api, edChaveAutenticacao3Api)
            .Para(p => p.UrlTokenApi, edUrlTokenApi)
            .Para(p => p.UrlProcessoApi, edUrlProcessoApi)
            .Para(p => p.TokenApi, edTokenApi)
            .Para(p => p.ValidadeTokenApi, edValidadeTokenApi)
            .Para(p => p.EnviarComprovanteProcessamentoRetorno, chkEnviarComprovanteProcessamentoRetorno)
            .Para(p => p.AnexarComprovanteContaAPagar, chkAnexarComprovanteContaAPagar)
            .Para(p => p.AnexarComprovanteDocumentos, chkAnexarComprovanteDocumentos)
            .Para(p => p.IntegracaoVanApi, chkIntegracaoVanApi)
            .Para(p => p.BuscarArquivoRetornoPagamentoPorNomeConfigurado, chkBuscarArquivoRetornoPagamentoPorNomeConfigurado)
            .Para(p => p.TemplateNomeArquivoRetornoPagamentoVan, lblSugestaoNomeRemessa)
            .Para(p => p.BuscarArquivoRetornoDdaPorNomeConfigurado, chkBuscarArquivoRetornoDdaPorNomeConfigurado)
            .Para(p => p.TemplateNomeArquivoRetornoDdaVan, lblTemplateNomeArquivoRetornoDdaVan)
            .Para(p => p.VanApiNaoSalvarArquivoRemessaDiretorio, chkVanApiNaoSalvarArquivoRemessaDiretorio)
            .Para(p => p.PermitirImportarArquivosComMesmoNome, chkPermitirImportarArquivosComMesmoNome)
            .Para(p => p.TipoValidacaoInscricaoTitularNoBanco, cbTipoValidacaoInscricaoTitularNoBanco)
            .Para(p => p.ContratoPadraoDaFilial, chkContratoPadraoDaFilial)
            .Para(c => c.ContratoPadrao, chkContratoPadrao)
            .Para(c => c.SugerirRiscoSacadoPadraoNaPrevisaoPagamento, chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento)
            .Para(c => c.ContratoPadrao, chkContratoPadrao)
            .Para(c => c.SequencialPagamentoOnline, txtSequencialPagamentoOnline)
            .Para(c => c.NaoExibirPdfComprovanteAoEmitir, chkNaoExibirPdfComprovanteAoEmitir)
            .Para(c => c.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda)
            .Para(c => c.GerarSegmentoF, chkGerarSegmentoF)
            .Para(c => c.HabilitarWebHook, chkHabilitarWebHook)
            .Para(c => c.ContaRiscoSacadoCodigo, contaRiscoSacadoCodigoEdit)
            .Para(c => c.ContaRiscoSacadoDescricao, contaRiscoSacadoDescricaoEdit)
            .Para(c => c.ParceiroRiscoSacadoCodigo, parceiroDescricaoRiscoSacado)
            .Para(c => c.ParceiroRiscoSacadoDescricao, parceiroRiscoSacadoDescricaoEdit)
            .Para(p => p.DdaOnlineApi, chkDdaOnlineApi)
            .Para(p => p.DdaChaveAutenticacao1Api, edDdaChaveAutenticacao1Api)
            .Para(p => p.DdaChaveAutenticacao2Api, edDdaChaveAutenticacao2Api)
            .Para(p => p.DdaChaveAutenticacao3Api, edDdaChaveAutenticacao3Api)
            .Para(p => p.DdaUrlTokenApi, edDdaUrlTokenApi)
            .Para(p => p.DdaUrlProcessoApi, edDdaUrlProcessoApi)
            .Para(p => p.DdaTokenApi, edDdaTokenApi)
            .Para(p => p.DdaValidadeTokenApi, edDdaValidadeTokenApi)
            .Para(p => p.DdaNrUltimoRegistroApi, edDdaNrUltimoRegistroApi)
            .Para(c => c.VinculoAutomaticoParaTerceiro, chkVinculoAutomaticoParaTerceiro)
            .Para(c => c.CarregarJurosMultaDescontoDoDdaVinculoManual, chkCarregarJurosMultaDescontoDoDdaVinculoManual)
            .Para(c => c.ProcessamentoRemessaAutomatico, chkProcessamentoRemessaAutomatico)
            .Para(c => c.DiasVencimentoPrevisoesPagamento, diasVencimentoPrevisoesPagamentoEdit)
            ;


            DefinirListaDeEscolhaParaContas();
            CriarListaDeSelecaoParaHistoricoContaContabil();
        }
    }
}
