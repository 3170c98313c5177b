using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Main repository for boletos. It holds both the queries used by screens and services and the
    /// writes that move a boleto through printing, saving to disk, batch export, e-mail sending and
    /// cancellation. Several reads have a counterpart in IServicoDeBoletoDeCobranca with the same
    /// name and parameters, so a change to a signature here usually has to be mirrored there.
    /// ExisteBoletoComContratoENossoNumero returns an int rather than a bool, and
    /// ObterMaiorNossoNumeroDoContrato returns a string whose check digit is left out by default
    /// because semDigito defaults to true, so callers building the next nosso número must take care
    /// which form they compare against. The status-changing writes all take lists of ids, not
    /// entities, so callers must have persisted the boletos and hold their ids before calling them.
    /// ObterPor with a single document id, type and instalment returns one boleto rather than a
    /// list.
    /// </summary>
    public interface ITodosOsBoletosDeCobranca
    {
        /// <summary>
        /// Obtém o registro de boleto de cobrança pela lista de IDs
        /// </summary>
        /// <param name="boletoIds"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPor(List<int> boletoIds);

        /// <summary>
        /// Obtém o registro de boleto de cobrança 
        /// </summary>
        /// <param name="documentoId"></param>
        /// <param name="documentoTipo"></param>
        /// <param name="parcelaId"></param>
        /// <returns></returns>
        BoletoDeCobranca ObterPor(int documentoId, int documentoTipo, int parcelaId);

        /// <summary>
        /// Obtém os boleto de cobrança por parâmetros de filtros
        /// </summary>
        /// <param name="filtros"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPor(IFiltraBoletoCobranca[] filtros);

        /// <summary>
        /// Conta os boletos de cobrança por parâmetros de filtros
        /// </summary>
        /// <param name="filtros"></param>
        /// <returns></returns>
        int ContarPor(IFiltraBoletoCobranca[] filtros);

        /// <summary>
        /// Obtém os boletos por parâmetros de filtro e conforme o template
        /// </summary>
        /// <param name="filtros"></param>
        /// <param name="templateId"></param>
        /// <param name="validarErroEnvioEmail"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPorTemplate(IFiltraBoletoCobranca[] filtros, int templateId, bool validarErroEnvioEmail = false);

        /// <summary>
        /// Verifica se existe boleto com contrato
        /// </summary>
        /// <param name="contratoId"></param>
        /// <returns></returns>
        bool ExisteBoletoComContrato(int contratoId);

        /// <summary>
        /// Verifica se existe boleto com contrato e empresa
        /// </summary>
        /// <param name="empresaId"></param>
        /// <returns></returns>
        bool ExisteBoletoComAEmpresa(int empresaId);

        /// <summary>
        /// Método utilizado para verificar se já existe o nosso número no banco de dados 
        /// Utilizado para validar a fórmula de criar um nosso número que esteja disponível
        /// </summary>
        /// <param name="contratoId"></param>
        /// <param name="nossoNumero"></param>
        /// <returns></returns>
        int ExisteBoletoComContratoENossoNumero(int contratoId, string nossoNumero);

        /// <summary>
        /// Incluir um novo boleto de cobrança
        /// Atualizar o nossoNumeroHistórico nesse processo
        /// </summary>
        /// <param name="boletos"></param>
        /// <returns></returns>
        int Incluir(BoletoDeCobranca boletos);
        /// <summary>
        /// Counterpart of Incluir(BoletoDeCobranca) with the same argument and an int result;
        /// choose between the two by whether the nosso número history described on Incluir should
        /// be updated in this insert.
        /// </summary>
        int IncluirSemAtualizarControle(BoletoDeCobranca boletos);

        /// <summary>
        /// Incluir uma lista de Boletos de Cobrança
        /// </summary>
        /// <param name="boletosDeCobrancas"></param>
        void Incluir(List<BoletoDeCobranca> boletosDeCobrancas);

        /// <summary>
        /// Atualiza o boleto
        /// </summary>
        /// <param name="boletos"></param>
        void Atualizar(List<BoletoDeCobranca> boletos);

        /// <summary>
        /// Remove os boleto de cobrança
        /// </summary>
        /// <param name="boletos"></param>
        void Remover(List<BoletoDeCobranca> boletos);

        /// <summary>
        /// Obtém o Boleto para visualizar o layout em uma tela
        /// Recupera a primeira empresa local contratada
        /// Recupera o primeiro boleto contratado
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <returns></returns>
        BoletoDeCobranca ObterBoletoParaTeste(IEmpresaLocal empresaLocal);

        /// <summary>
        /// Obtém os campos em chave e valor que vai ser subistuído no template do banco
        /// Chave = Campo no JSON, Valor = Valor que foi carregado do EmpresaLocal ou do Boleto
        /// </summary>
        /// <param name="boletoTeste"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="somenteBoleto"></param>
        /// <returns></returns>
        Dictionary<string, object> ObterCamposDoBoletoEValor(BoletoDeCobranca boletoTeste, EmpresaLocal empresaLocal, bool somenteBoleto = false);

        /// <summary>
        /// Obtém a lista de Campos que estão preenchidos no JSON, utilizados para subistituir pelo valor posteriormente
        /// </summary>
        /// <param name="boleto"></param>
        /// <param name="somenteBoleto"></param>
        /// <returns></returns>
        List<KeyValuePair<string, string>> ObterCampos(BoletoDeCobranca boleto = null, bool somenteBoleto = false);

        /// <summary>
        /// Obtém o Documento ou Parcela para visualizar o layout em uma tela
        /// Obtém as parcelas conforme a caixa de seleção, Todos, Apenas com Boletos, Apenas sem Boletos
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <returns></returns>
        DocumentoOuParcela ObterDocumentoOuParcelaParaTeste(IEmpresaLocal empresaLocal);

        /// <summary>
        /// Obtém os campos em chave e valor que vai ser subistuído no template do banco
        /// Chave = Campo no JSON, Valor = Valor que foi carregado do EmpresaLocal ou do Boleto
        /// </summary>
        /// <param name="documentoOuParcela"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="somenteDocumentoOuParcela"></param>
        /// <returns></returns>
        Dictionary<string, object> ObterCamposDoDocumentoOuParcelaEValor(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, bool somenteDocumentoOuParcela = false);

        /// <summary>
        /// Obtém a lista de Campos que estão preenchidos no JSON, utilizados para subistituir pelo valor posteriormente
        /// </summary>
        /// <param name="documentoOuParcela"></param>
        /// <param name="somenteDocumentoOuParcela"></param>
        /// <returns></returns>
        List<KeyValuePair<string, string>> ObterCampos(DocumentoOuParcela documentoOuParcela = null, bool somenteDocumentoOuParcela = false);

        /// <summary>
        /// Obtenho o maior nosso numero do contrato do banco de dados BoletosDeCobranca
        /// </summary>
        /// <param name="contratoId"></param>
        /// <param name="semDigito"></param>
        /// <returns></returns>
        string ObterMaiorNossoNumeroDoContrato(int contratoId, bool semDigito = true);

        /// <summary>
        /// Atualiza o boleto para impresso true
        /// Atualiza a inseriu e alterou do TW_Flow do BoletosDeCobranca do status de pendente de impressao para aguardando registro online pendente
        /// Insere as parcelas na tabela BoletosDeCobrancaParcelas
        /// Insere o histórico na tabela BoletosDeCobrancaHistorico
        /// </summary>
        /// <param name="boletoIds"></param>
        void AtualizarBoletoComoImpresso(List<int> boletoIds);

        #region SalvarBoleto

        /// <summary>
        /// Atualiza o boleto para salvoNoDisco true
        /// Se tiver algum erro ele atualiza o log com a mensagem de erro e verifica se o perfil de correção do documento está habilitado para corrigir ou apagar o documento produto
        /// Seta null no log do documento produto, todos os logs que estão no controle
        /// Verifica se nenhum erro ocorreu na exportação do Boleto
        /// Se for ecommerce atualiza o documento produto BoletoDeCobrancaLog
        /// Se for Sap chama o método de validar o título para marcar o boleto como validado e grava uma obs na SAP que o título está impresso
        /// </summary>
        /// <param name="boletoIds"></param>
        void AtualizarBoletoComoSalvoNoDisco(List<int> boletoIds);

        /// <summary>
        /// Batch-export marker, kept with the other status writes in the SalvarBoleto region and
        /// taking boleto ids just like them.
        /// </summary>
        void AtualizarBoletoComoExportadoEmLote(List<int> boletoIds);

        /// <summary>
        /// Atualiza o boleto para Impresso false e atualiza a data de quando foi enviado por email
        /// Insere registro do boleto na tabela de histórico
        /// </summary>
        /// <param name="boletoIds"></param>
        void AtualizarBoletoComoEnviadoPorEmail(List<int> boletoIds);

        /// <summary>
        /// Atualiza o boleto para Impresso false 
        /// Atualiza a data de quando foi enviado por email
        /// E todas as datas de recorrência
        /// Insere registro do boleto na tabela de histórico
        /// </summary>
        void AtualizarBoletoComoEnviadoPorEmailRecorrente(List<int> boletoIds);

        /// <summary>
        /// Atualiza o boleto para Impresso false
        /// Atualiza a data de quando foi enviado por email
        /// Insere registro do boleto na tabela de histórico
        /// </summary>
        /// <param name="boletoIds"></param>
        /// <param name="mensagemErro"></param>
        void AtualizarBoletoComoErroNoEnvioDoEmail(List<int> boletoIds, string mensagemErro = null);

        /// <summary>
        /// Cancelar o boleto conforme a lista de boletos
        /// Update todos os boletos com a data de atualização e inserção do BriviLia do BoletosDeCobranca, e a situação Aguardando Cancelamento
        /// Insere registro do boleto na tabela de histórico da cobrança 
        /// Insere os documentoParcela na tabela da cobrança
        /// </summary>
        /// <param name="boletosIds"></param>
        /// <param name="motivoCancelamento"></param>
        void Cancelar(List<int> boletosIds, string motivoCancelamento);

        #endregion

        /// <summary>
        /// Verifica se o boleto existe para o documentoId, documentoTipo, itemCode e EmpresaId e se não foi cancelado
        /// Return = true se exite boleto
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="idDoDocumento"></param>
        /// <param name="parcelaId"></param>
        /// <returns></returns>
        bool ExisteBoletoNaoCanceladoParaNota(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId);

        /// <summary>
        /// Obtém os boletos conforme os IdsDosDocumentos
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="idsDosDocumentos"></param>
        /// <returns></returns>
        List<BoletoDeCobrancaParcela> ObterPorIdsDosDocumentos(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);

        /// <summary>
        /// Obtém uma lista de boleto pelos contratoIds passados por parâmetro
        /// Se contratoId for igual da lista, obtém o boleto do clássico
        /// </summary>
        /// <param name="contratoIds"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPorContratos(List<int> contratoIds);

        /// <summary>
        /// Método para obter o registro de boletos agrupado pelo boletoPaiId
        /// </summary>
        /// <param name="filtros"></param>
        /// <returns></returns>
        List<BoletoDeCobranca> ObterPorComAgrupado(IFiltraBoletoCobranca[] filtros);

    }
}
