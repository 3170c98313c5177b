/*
 * Declares the add-on's permission ids as constants and turns a fixed table of id, display name
 * and parent id into a tree of ArvoreAutorizacaoDeUsuario nodes. The table lists every node after
 * its parent: top-level entries come first, then each deeper level in turn.
 * ObterArvoreDeAutorizacao relies on that order to attach each node in one pass, through a
 * dictionary of the nodes already built. The hierarchy comes only from those parent ids; nothing
 * derives it from the names or the numbers. Adding a permission takes a new constant plus a table
 * entry placed after its parent's entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    /// <summary>
    /// The add-on's permission ids (the SAP user permission tree's PermissionID, at most 20
    /// characters), the tree that the UI posts to SAP at start-up, and the product name that the
    /// licence checks ask for. A permission whose name starts with another's hangs under it.
    /// </summary>
    public class Seguranca
    {
        /// <summary>
        /// Also the display name of the root node built by ObterArvoreDeAutorizacao, so changing it
        /// renames the top of the tree as well.
        /// </summary>
        public const string ProdutoNome = "MeldeVel";

        /// <summary>
        /// Private, so callers never check it as a permission; it serves as the root's id and as
        /// the parent of the top-level entries. It must differ from every public id: a match would
        /// replace the root in the dictionary, and entries listed afterwards would hang under that
        /// permission's node instead.
        /// </summary>
        private const string Raiz = "MV000";

        /// <summary>
        /// Ids follow the constant names in alphabetical order from MV001 to MV136, so a number
        /// says nothing about tree position. Each id must be unique and within the 20-character
        /// limit; these use five. AdmAprovacao sits under the root with Add, Duplicates, Remove and
        /// Update as children, so it becomes a folder.
        /// </summary>
        public const string AdmAprovacao = "MV001";
        public const string AdmAprovacaoAdd = "MV002";
        public const string AdmAprovacaoDuplicates = "MV003";
        public const string AdmAprovacaoRemove = "MV004";
        public const string AdmAprovacaoUpdate = "MV005";
        /// <summary>
        /// This branch reaches three levels: AdminCredito holds ConfiguracaoConvenio and Score.
        /// ConfiguracaoConvenio holds Atualizar, Novo and Remover, and Score holds Consultar; only
        /// those last four are items.
        /// </summary>
        public const string AdminCredito = "MV006";
        public const string AdminCreditoConfiguracaoConvenio = "MV007";
        public const string AdminCreditoConfiguracaoConvenioAtualizar = "MV008";
        public const string AdminCreditoConfiguracaoConvenioNovo = "MV009";
        public const string AdminCreditoConfiguracaoConvenioRemover = "MV010";
        public const string AdminCreditoScore = "MV011";
        public const string AdminCreditoScoreConsultar = "MV012";
        /// <summary>
        /// No entry names it as a parent, so it is a top-level item granted on its own, like
        /// CentralErros and CobrancaConfiguracaoEmpresa.
        /// </summary>
        public const string AnaliseFinanceiraVisao = "MV013";
        /// <summary>
        /// A folder under the root holding EnviarEmail and Incluir.
        /// </summary>
        public const string BaixarContaAReceber = "MV014";
        public const string BaixarContaAReceberEnviarEmail = "MV015";
        public const string BaixarContaAReceberIncluir = "MV016";
        /// <summary>
        /// Holds Editar, Importar, Novo, Processar and Remover, each shown in the tree by its short
        /// name alone.
        /// </summary>
        public const string BoletoAvulso = "MV017";
        public const string BoletoAvulsoEditar = "MV018";
        public const string BoletoAvulsoImportar = "MV019";
        public const string BoletoAvulsoNovo = "MV020";
        public const string BoletoAvulsoProcessar = "MV021";
        public const string BoletoAvulsoRemover = "MV022";
        public const string CentralErros = "MV023";
        /// <summary>
        /// A folder with five children. Its child Visualizar has the same display name as the one
        /// under ProcessoRenegociacao; only the node ids tell them apart.
        /// </summary>
        public const string CentroImpressao = "MV024";
        public const string CentroImpressaoEnviar = "MV025";
        public const string CentroImpressaoExportar = "MV026";
        public const string CentroImpressaoGerarBoleto = "MV027";
        public const string CentroImpressaoRegistrar = "MV028";
        public const string CentroImpressaoVisualizar = "MV029";
        /// <summary>
        /// The four CobrancaConfiguracao ids are separate top-level entries with no shared folder.
        /// Empresa is a leaf, while InstrucaoProtesto, ParamRetorno and TemplateEmail each hold
        /// their own actions.
        /// </summary>
        public const string CobrancaConfiguracaoEmpresa = "MV030";
        public const string CobrancaConfiguracaoInstrucaoProtesto = "MV031";
        public const string CobrancaConfiguracaoInstrucaoProtestoAtualizar = "MV032";
        /// <summary>
        /// A sibling of Atualizar under InstrucaoProtesto, not a child of it, because its PaiId is
        /// InstrucaoProtesto; it shows as Parceiro Atualizar.
        /// </summary>
        public const string CobrancaConfiguracaoInstrucaoProtestoParceiroAtualizar = "MV033";
        public const string CobrancaConfiguracaoParamRetorno = "MV034";
        public const string CobrancaConfiguracaoParamRetornoAtualizar = "MV035";
        /// <summary>
        /// Holds Atualizar, Novo and Remover.
        /// </summary>
        public const string CobrancaConfiguracaoTemplateEmail = "MV036";
        public const string CobrancaConfiguracaoTemplateEmailAtualizar = "MV037";
        public const string CobrancaConfiguracaoTemplateEmailNovo = "MV038";
        public const string CobrancaConfiguracaoTemplateEmailRemover = "MV039";
        public const string CobrancaContrato = "MV040";
        public const string CobrancaContratoAlterar = "MV041";
        public const string CobrancaContratoNovo = "MV042";
        public const string CobrancaContratoRemover = "MV043";
        /// <summary>
        /// ConfigExtrato and Extrato are two separate top-level folders; ConfigExtrato holds only
        /// Update.
        /// </summary>
        public const string ConciliacaoBancariaConfigExtrato = "MV044";
        public const string ConciliacaoBancariaConfigExtratoUpdate = "MV045";
        /// <summary>
        /// Holds eight actions, from Atualizar through Remover, all of them leaves.
        /// </summary>
        public const string ConciliacaoBancariaExtrato = "MV046";
        public const string ConciliacaoBancariaExtratoAtualizar = "MV047";
        public const string ConciliacaoBancariaExtratoCancelar = "MV048";
        public const string ConciliacaoBancariaExtratoDesbloquear = "MV049";
        public const string ConciliacaoBancariaExtratoDesfazer = "MV050";
        public const string ConciliacaoBancariaExtratoNovo = "MV051";
        public const string ConciliacaoBancariaExtratoProcessar = "MV052";
        public const string ConciliacaoBancariaExtratoReconciliar = "MV053";
        public const string ConciliacaoBancariaExtratoRemover = "MV054";
        /// <summary>
        /// Holds Contrato, itself a folder for Add and Update, and CancelamentoDaAprovacao, which
        /// carries the highest number even though its table entry sits with this branch.
        /// </summary>
        public const string ConciliacaoDeCartao = "MV055";
        public const string ConciliacaoDeCartaoContrato = "MV056";
        public const string ConciliacaoDeCartaoContratoAdd = "MV057";
        public const string ConciliacaoDeCartaoContratoUpdate = "MV058";
        /// <summary>
        /// EditarExtrato and Novo are two top-level items; no ConciliacaoDePagamento folder exists
        /// to group them.
        /// </summary>
        public const string ConciliacaoDePagamentoEditarExtrato = "MV059";
        public const string ConciliacaoDePagamentoNovo = "MV060";
        public const string ConciliacaoDeVendas = "MV061";
        /// <summary>
        /// A folder with the single child AlterarStatus. With one child it is still a folder,
        /// because the leaf test only asks whether any child exists.
        /// </summary>
        public const string MonitorEncargos = "MV062";
        public const string MonitorEncargosAlterarStatus = "MV063";
        /// <summary>
        /// AprovacaoPrevisao, AprovarPrevisao and ReprovarPrevisao are leaves directly under the
        /// root, outside the PagamentoAdmPagamento branch.
        /// </summary>
        public const string PagamentoAdmAprovacaoPrevisao = "MV064";
        public const string PagamentoAdmAprovarPrevisao = "MV065";
        /// <summary>
        /// The deepest branch. It holds BaixarPagamentoManual, Dda, Previsao and
        /// TransferenciaAltSituacao, and the path root, PagamentoAdmPagamento, Previsao, AddBarra,
        /// L reaches four levels below the root.
        /// </summary>
        public const string PagamentoAdmPagamento = "MV066";
        public const string PagamentoAdmPagamentoBaixarPagamentoManual = "MV067";
        /// <summary>
        /// A folder for Add, Cancelar, VincA and VincM.
        /// </summary>
        public const string PagamentoAdmPagamentoDda = "MV068";
        public const string PagamentoAdmPagamentoDdaAdd = "MV069";
        public const string PagamentoAdmPagamentoDdaCancelar = "MV070";
        public const string PagamentoAdmPagamentoDdaVincA = "MV071";
        public const string PagamentoAdmPagamentoDdaVincM = "MV072";
        /// <summary>
        /// Holds eleven direct children. AddBarra and AddTrans among them are folders too, so they
        /// are not items themselves.
        /// </summary>
        public const string PagamentoAdmPagamentoPrevisao = "MV073";
        public const string PagamentoAdmPagamentoPrevisaoAddBarra = "MV074";
        /// <summary>
        /// The only child of AddBarra, shown just as L. Its entry comes at the end of the table
        /// with the other fourth-level nodes, after AddBarra already exists.
        /// </summary>
        public const string PagamentoAdmPagamentoPrevisaoAddBarraL = "MV075";
        public const string PagamentoAdmPagamentoPrevisaoAddDarfSb = "MV076";
        public const string PagamentoAdmPagamentoPrevisaoAddOrdemPagDisp = "MV077";
        public const string PagamentoAdmPagamentoPrevisaoAddTrans = "MV078";
        /// <summary>
        /// Cliente and L both hang under AddTrans, at the fourth level.
        /// </summary>
        public const string PagamentoAdmPagamentoPrevisaoAddTransCliente = "MV079";
        public const string PagamentoAdmPagamentoPrevisaoAddTransL = "MV080";
        public const string PagamentoAdmPagamentoPrevisaoAltSituacao = "MV081";
        /// <summary>
        /// The three ApiOnline actions are plain leaves under Previsao like the rest; their shared
        /// name prefix forms no folder.
        /// </summary>
        public const string PagamentoAdmPagamentoPrevisaoApiOnlineCancelar = "MV082";
        public const string PagamentoAdmPagamentoPrevisaoApiOnlineConsultar = "MV083";
        public const string PagamentoAdmPagamentoPrevisaoApiOnlineRegistrar = "MV084";
        public const string PagamentoAdmPagamentoPrevisaoCancelar = "MV085";
        public const string PagamentoAdmPagamentoPrevisaoCopiarPara = "MV086";
        public const string PagamentoAdmPagamentoPrevisaoNovaConta = "MV087";
        /// <summary>
        /// A leaf directly under PagamentoAdmPagamento, beside Dda and Previsao.
        /// </summary>
        public const string PagamentoAdmPagamentoTransferenciaAltSituacao = "MV088";
        public const string PagamentoAdmReprovarPrevisao = "MV089";
        /// <summary>
        /// A top-level leaf.
        /// </summary>
        public const string PagamentoConfigBanco = "MV090";
        /// <summary>
        /// A folder for Add, Delete and Update.
        /// </summary>
        public const string PagamentoContrato = "MV091";
        public const string PagamentoContratoAdd = "MV092";
        public const string PagamentoContratoDelete = "MV093";
        public const string PagamentoContratoUpdate = "MV094";
        /// <summary>
        /// OrdemPagamento holds Add, Processar and Remove; RetOrdemPagamento, below, is a separate
        /// top-level folder with five actions.
        /// </summary>
        public const string PagamentoOrdemPagamento = "MV095";
        public const string PagamentoOrdemPagamentoAdd = "MV096";
        public const string PagamentoOrdemPagamentoProcessar = "MV097";
        public const string PagamentoOrdemPagamentoRemove = "MV098";
        /// <summary>
        /// A folder with the single child Atualizar.
        /// </summary>
        public const string PagamentoParametros = "MV099";
        public const string PagamentoParametrosAtualizar = "MV100";
        public const string PagamentoRetOrdemPagamento = "MV101";
        public const string PagamentoRetOrdemPagamentoAdd = "MV102";
        public const string PagamentoRetOrdemPagamentoCancelar = "MV103";
        public const string PagamentoRetOrdemPagamentoProcessar = "MV104";
        public const string PagamentoRetOrdemPagamentoRemove = "MV105";
        public const string PagamentoRetOrdemPagamentoValidar = "MV106";
        /// <summary>
        /// ParametroRenegociacao is a leaf, while ProcessoRenegociacao holds Atualizar, Cancelar,
        /// Incluir and Visualizar.
        /// </summary>
        public const string ParametroRenegociacao = "MV107";
        public const string ProcessoRenegociacao = "MV108";
        public const string ProcessoRenegociacaoAtualizar = "MV109";
        public const string ProcessoRenegociacaoCancelar = "MV110";
        public const string ProcessoRenegociacaoIncluir = "MV111";
        public const string ProcessoRenegociacaoVisualizar = "MV112";
        /// <summary>
        /// A folder for Add, Cancel, Delete, Process and SaveFile.
        /// </summary>
        public const string Rem = "MV113";
        public const string RemAdd = "MV114";
        public const string RemCancel = "MV115";
        public const string RemDelete = "MV116";
        public const string RemProcess = "MV117";
        public const string RemSaveFile = "MV118";
        /// <summary>
        /// Holds Add, Delete, Process and Validate. Validate in turn holds Cancel, so Validate is a
        /// folder, not an item.
        /// </summary>
        public const string Ret = "MV119";
        public const string RetAdd = "MV120";
        public const string RetDelete = "MV121";
        public const string RetProcess = "MV122";
        public const string RetValidate = "MV123";
        /// <summary>
        /// Sits at the third level, under Validate; moving its table entry above RetValidate's
        /// entry would make the parent lookup fail.
        /// </summary>
        public const string RetValidateCancel = "MV124";
        /// <summary>
        /// The twelve Titulo ids are all leaves directly under the root; there is no Titulo folder.
        /// </summary>
        public const string TituloAlterarContrato = "MV125";
        public const string TituloAlterarModalidade = "MV126";
        public const string TituloAlterarRecalcular = "MV127";
        public const string TituloAlterarSituacao = "MV128";
        public const string TituloAlterarStatus = "MV129";
        public const string TituloAlterarVencimento = "MV130";
        public const string TituloBan = "MV131";
        public const string TituloCancelar = "MV132";
        public const string TituloEnviar = "MV133";
        public const string TituloExportar = "MV134";
        public const string TituloRegistrar = "MV135";
        public const string TituloVisualizar = "MV136";
        /// <summary>
        /// Numbered after TituloVisualizar yet placed under ConciliacaoDeCartao, so numbers and
        /// tree position are independent.
        /// </summary>
        public const string ConciliacaoDeCartaoCancelamentoDaAprovacao = "MV137";

        /// <summary>
        /// Id, name and parent of each permission, parents first.
        /// </summary>
        private static readonly (string Id, string Nome, string PaiId)[] Permissoes =
        {
            (AdmAprovacao, "Adm Aprovacao", Raiz),
            (AdminCredito, "Admin Credito", Raiz),
            (AnaliseFinanceiraVisao, "Analise Financeira Visao", Raiz),
            (BaixarContaAReceber, "Baixar Conta A Receber", Raiz),
            (BoletoAvulso, "Boleto Avulso", Raiz),
            (CentralErros, "Central Erros", Raiz),
            (CentroImpressao, "Centro Impressao", Raiz),
            (CobrancaConfiguracaoEmpresa, "Cobranca Configuracao Empresa", Raiz),
            (CobrancaConfiguracaoInstrucaoProtesto, "Cobranca Configuracao Instrucao Protesto", Raiz),
            (CobrancaConfiguracaoParamRetorno, "Cobranca Configuracao Param Retorno", Raiz),
            (CobrancaConfiguracaoTemplateEmail, "Cobranca Configuracao Template Email", Raiz),
            (CobrancaContrato, "Cobranca Contrato", Raiz),
            (ConciliacaoBancariaConfigExtrato, "Conciliacao Bancaria Config Extrato", Raiz),
            (ConciliacaoBancariaExtrato, "Conciliacao Bancaria Extrato", Raiz),
            (ConciliacaoDeCartao, "Conciliacao De Cartao", Raiz),
            (ConciliacaoDePagamentoEditarExtrato, "Conciliacao De Pagamento Editar Extrato", Raiz),
            (ConciliacaoDePagamentoNovo, "Conciliacao De Pagamento Novo", Raiz),
            (ConciliacaoDeVendas, "Conciliacao De Vendas", Raiz),
            (MonitorEncargos, "Monitor Encargos", Raiz),
            (PagamentoAdmAprovacaoPrevisao, "Pagamento Adm Aprovacao Previsao", Raiz),
            (PagamentoAdmAprovarPrevisao, "Pagamento Adm Aprovar Previsao", Raiz),
            (PagamentoAdmPagamento, "Pagamento Adm Pagamento", Raiz),
            (PagamentoAdmReprovarPrevisao, "Pagamento Adm Reprovar Previsao", Raiz),
            (PagamentoConfigBanco, "Pagamento Config Banco", Raiz),
            (PagamentoContrato, "Pagamento Contrato", Raiz),
            (PagamentoOrdemPagamento, "Pagamento Ordem Pagamento", Raiz),
            (PagamentoParametros, "Pagamento Parametros", Raiz),
            (PagamentoRetOrdemPagamento, "Pagamento Ret Ordem Pagamento", Raiz),
            (ParametroRenegociacao, "Parametro Renegociacao", Raiz),
            (ProcessoRenegociacao, "Processo Renegociacao", Raiz),
            (Rem, "Rem", Raiz),
            (Ret, "Ret", Raiz),
            (TituloAlterarContrato, "Titulo Alterar Contrato", Raiz),
            (TituloAlterarModalidade, "Titulo Alterar Modalidade", Raiz),
            (TituloAlterarRecalcular, "Titulo Alterar Recalcular", Raiz),
            (TituloAlterarSituacao, "Titulo Alterar Situacao", Raiz),
            (TituloAlterarStatus, "Titulo Alterar Status", Raiz),
            (TituloAlterarVencimento, "Titulo Alterar Vencimento", Raiz),
            (TituloBan, "Titulo Ban", Raiz),
            (TituloCancelar, "Titulo Cancelar", Raiz),
            (TituloEnviar, "Titulo Enviar", Raiz),
            (TituloExportar, "Titulo Exportar", Raiz),
            (TituloRegistrar, "Titulo Registrar", Raiz),
            (TituloVisualizar, "Titulo Visualizar", Raiz),
            (AdmAprovacaoAdd, "Add", AdmAprovacao),
            (AdmAprovacaoDuplicates, "Duplicates", AdmAprovacao),
            (AdmAprovacaoRemove, "Remove", AdmAprovacao),
            (AdmAprovacaoUpdate, "Update", AdmAprovacao),
            (AdminCreditoConfiguracaoConvenio, "Configuracao Convenio", AdminCredito),
            (AdminCreditoScore, "Score", AdminCredito),
            (BaixarContaAReceberEnviarEmail, "Enviar Email", BaixarContaAReceber),
            (BaixarContaAReceberIncluir, "Incluir", BaixarContaAReceber),
            (BoletoAvulsoEditar, "Editar", BoletoAvulso),
            (BoletoAvulsoImportar, "Importar", BoletoAvulso),
            (BoletoAvulsoNovo, "Novo", BoletoAvulso),
            (BoletoAvulsoProcessar, "Processar", BoletoAvulso),
            (BoletoAvulsoRemover, "Remover", BoletoAvulso),
            (CentroImpressaoEnviar, "Enviar", CentroImpressao),
            (CentroImpressaoExportar, "Exportar", CentroImpressao),
            (CentroImpressaoGerarBoleto, "Gerar Boleto", CentroImpressao),
            (CentroImpressaoRegistrar, "Registrar", CentroImpressao),
            (CentroImpressaoVisualizar, "Visualizar", CentroImpressao),
            (CobrancaConfiguracaoInstrucaoProtestoAtualizar, "Atualizar", CobrancaConfiguracaoInstrucaoProtesto),
            (CobrancaConfiguracaoInstrucaoProtestoParceiroAtualizar, "Parceiro Atualizar", CobrancaConfiguracaoInstrucaoProtesto),
            (CobrancaConfiguracaoParamRetornoAtualizar, "Atualizar", CobrancaConfiguracaoParamRetorno),
            (CobrancaConfiguracaoTemplateEmailAtualizar, "Atualizar", CobrancaConfiguracaoTemplateEmail),
            (CobrancaConfiguracaoTemplateEmailNovo, "Novo", CobrancaConfiguracaoTemplateEmail),
            (CobrancaConfiguracaoTemplateEmailRemover, "Remover", CobrancaConfiguracaoTemplateEmail),
            (CobrancaContratoAlterar, "Alterar", CobrancaContrato),
            (CobrancaContratoNovo, "Novo", CobrancaContrato),
            (CobrancaContratoRemover, "Remover", CobrancaContrato),
            (ConciliacaoBancariaConfigExtratoUpdate, "Update", ConciliacaoBancariaConfigExtrato),
            (ConciliacaoBancariaExtratoAtualizar, "Atualizar", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoCancelar, "Cancelar", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoDesbloquear, "Desbloquear", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoDesfazer, "Desfazer", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoNovo, "Novo", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoProcessar, "Processar", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoReconciliar, "Reconciliar", ConciliacaoBancariaExtrato),
            (ConciliacaoBancariaExtratoRemover, "Remover", ConciliacaoBancariaExtrato),
            (ConciliacaoDeCartaoContrato, "Contrato", ConciliacaoDeCartao),
            (ConciliacaoDeCartaoCancelamentoDaAprovacao, "Cancelamento Da Aprovacao", ConciliacaoDeCartao),
            (MonitorEncargosAlterarStatus, "Alterar Status", MonitorEncargos),
            (PagamentoAdmPagamentoBaixarPagamentoManual, "Baixar Pagamento Manual", PagamentoAdmPagamento),
            (PagamentoAdmPagamentoDda, "Dda", PagamentoAdmPagamento),
            (PagamentoAdmPagamentoPrevisao, "Previsao", PagamentoAdmPagamento),
            (PagamentoAdmPagamentoTransferenciaAltSituacao, "Transferencia Alt Situacao", PagamentoAdmPagamento),
            (PagamentoContratoAdd, "Add", PagamentoContrato),
            (PagamentoContratoDelete, "Delete", PagamentoContrato),
            (PagamentoContratoUpdate, "Update", PagamentoContrato),
            (PagamentoOrdemPagamentoAdd, "Add", PagamentoOrdemPagamento),
            (PagamentoOrdemPagamentoProcessar, "Processar", PagamentoOrdemPagamento),
            (PagamentoOrdemPagamentoRemove, "Remove", PagamentoOrdemPagamento),
            (PagamentoParametrosAtualizar, "Atualizar", PagamentoParametros),
            (PagamentoRetOrdemPagamentoAdd, "Add", PagamentoRetOrdemPagamento),
            (PagamentoRetOrdemPagamentoCancelar, "Cancelar", PagamentoRetOrdemPagamento),
            (PagamentoRetOrdemPagamentoProcessar, "Processar", PagamentoRetOrdemPagamento),
            (PagamentoRetOrdemPagamentoRemove, "Remove", PagamentoRetOrdemPagamento),
            (PagamentoRetOrdemPagamentoValidar, "Validar", PagamentoRetOrdemPagamento),
            (ProcessoRenegociacaoAtualizar, "Atualizar", ProcessoRenegociacao),
            (ProcessoRenegociacaoCancelar, "Cancelar", ProcessoRenegociacao),
            (ProcessoRenegociacaoIncluir, "Incluir", ProcessoRenegociacao),
            (ProcessoRenegociacaoVisualizar, "Visualizar", ProcessoRenegociacao),
            (RemAdd, "Add", Rem),
            (RemCancel, "Cancel", Rem),
            (RemDelete, "Delete", Rem),
            (RemProcess, "Process", Rem),
            (RemSaveFile, "Save File", Rem),
            (RetAdd, "Add", Ret),
            (RetDelete, "Delete", Ret),
            (RetProcess, "Process", Ret),
            (RetValidate, "Validate", Ret),
            (AdminCreditoConfiguracaoConvenioAtualizar, "Atualizar", AdminCreditoConfiguracaoConvenio),
            (AdminCreditoConfiguracaoConvenioNovo, "Novo", AdminCreditoConfiguracaoConvenio),
            (AdminCreditoConfiguracaoConvenioRemover, "Remover", AdminCreditoConfiguracaoConvenio),
            (AdminCreditoScoreConsultar, "Consultar", AdminCreditoScore),
            (ConciliacaoDeCartaoContratoAdd, "Add", ConciliacaoDeCartaoContrato),
            (ConciliacaoDeCartaoContratoUpdate, "Update", ConciliacaoDeCartaoContrato),
            (PagamentoAdmPagamentoDdaAdd, "Add", PagamentoAdmPagamentoDda),
            (PagamentoAdmPagamentoDdaCancelar, "Cancelar", PagamentoAdmPagamentoDda),
            (PagamentoAdmPagamentoDdaVincA, "Vinc A", PagamentoAdmPagamentoDda),
            (PagamentoAdmPagamentoDdaVincM, "Vinc M", PagamentoAdmPagamentoDda),
            (PagamentoAdmPagamentoPrevisaoAddBarra, "Add Barra", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoAddDarfSb, "Add Darf Sb", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoAddOrdemPagDisp, "Add Ordem Pag Disp", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoAddTrans, "Add Trans", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoAltSituacao, "Alt Situacao", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoApiOnlineCancelar, "Api Online Cancelar", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoApiOnlineConsultar, "Api Online Consultar", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoApiOnlineRegistrar, "Api Online Registrar", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoCancelar, "Cancelar", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoCopiarPara, "Copiar Para", PagamentoAdmPagamentoPrevisao),
            (PagamentoAdmPagamentoPrevisaoNovaConta, "Nova Conta", PagamentoAdmPagamentoPrevisao),
            (RetValidateCancel, "Cancel", RetValidate),
            (PagamentoAdmPagamentoPrevisaoAddBarraL, "L", PagamentoAdmPagamentoPrevisaoAddBarra),
            (PagamentoAdmPagamentoPrevisaoAddTransCliente, "Cliente", PagamentoAdmPagamentoPrevisaoAddTrans),
            (PagamentoAdmPagamentoPrevisaoAddTransL, "L", PagamentoAdmPagamentoPrevisaoAddTrans),
        };

        /// <summary>
        /// Builds new nodes on every call, so changes a caller makes to the returned tree do not
        /// reach later calls. It reads only the static table.
        /// </summary>
        public ArvoreAutorizacaoDeUsuario ObterArvoreDeAutorizacao()
        {
            // The root has no PaiId and uses the product name as its label.
            var raiz = new ArvoreAutorizacaoDeUsuario { Id = Raiz, Nome = ProdutoNome };
            // Maps each id to its node as built so far; seeding it with the root lets top-level
            // entries find their parent.
            var nos = new Dictionary<string, ArvoreAutorizacaoDeUsuario> { [Raiz] = raiz };

            // A single pass in table order works only because every parent's entry comes before
            // its children's entries.
            foreach (var permissao in Permissoes)
            {
                var no = new ArvoreAutorizacaoDeUsuario { Id = permissao.Id, Nome = permissao.Nome, PaiId = permissao.PaiId };
                // Throws KeyNotFoundException when the parent id is not yet in the dictionary, so
                // a misplaced entry or a wrong PaiId fails the whole build.
                nos[permissao.PaiId].RamosFilhos.Add(no);
                // Indexer assignment, so a repeated id silently replaces the earlier node. That
                // node stays in its parent's list, but later children attach to the new one.
                nos[permissao.Id] = no;
            }

            // Only the leaves are items; the others are folders of the tree.
            foreach (var no in nos.Values)
                no.EhUmItem = !no.RamosFilhos.Any();

            // The leaf pass above also covers the root, which has children and so is a folder. For
            // example, AdmAprovacao ends as a folder and AdmAprovacaoAdd as an item. Only the root
            // is returned; the dictionary is discarded.
            return raiz;
        }
    }
}
