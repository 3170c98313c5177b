/*
 * Imports DDA movements, read either from a layout file or from API sources, into stored Dda
 * records. ImportarDda gets the parsed transactions and parse errors and resolves the contract and
 * the file's branches. It can drop transactions whose company is not a registered branch. For each
 * remaining transaction it normalises the barcode, records an occurrence against any matching
 * unpaid record, and builds a new Dda only when no unpaid record has that barcode. All new records
 * are inserted in one transaction before any parse errors are raised, and every failure leaves the
 * method as a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda : IServicoDeDda
    {
        /// <summary>
        /// Either fileName or origemDeImportacaoDeDdaApi selects the source. Both, along with
        /// contrato and barraDeProgresso, are handed unchanged to
        /// ObterNovoImportacaoDeMovimentoDeDda, which returns the transactions and a list of error
        /// messages.
        /// </summary>
        public void ImportarDda(ContratoBancarioDePagamento contrato = null, string fileName = null, List<OrigemDeImportacaoDeDdaApi> origemDeImportacaoDeDdaApi = null, Action<int, int, string> barraDeProgresso = null)
        {
            try
            {
                // The contract's bank is checked against the layout only for file imports; API
                // imports skip this check.
                if(!string.IsNullOrEmpty(fileName)) ValidaBancoContratoComBancoDoLayout(contrato);

                var response = ObterNovoImportacaoDeMovimentoDeDda(contrato, fileName, origemDeImportacaoDeDdaApi, barraDeProgresso);
                var transacoes = response.Item1;
                var erros = response.Item2;
                
                var detalheDaEmpresa = _detalhesDaEmpresa.Obter();
                // The contract is resolved only after the transactions are read, so the reader
                // still receives the caller's original value, which may be null. The fallback
                // order is the given contract, then the first API origin's contract, then an empty
                // contract, so contrato is never null from here on.
                contrato = contrato ?? origemDeImportacaoDeDdaApi?.FirstOrDefault()?.Contrato ?? new ContratoBancarioDePagamento();
                
                var filiasDoArquivo = ValidaFilialDoArquivo(transacoes, contrato);
                var todos = new List<Dda>();
                
                // When the contract flag is off, every transaction is kept. When it is on, only
                // those whose company inscription matches a branch's CNPJ or CPF are kept,
                // compared with symbols removed.
                var transacoesPermitidasParaImportar = !contrato.NaoImportarLotesDdaDeFiliaisNaoCadastradas ?
                    transacoes :
                    transacoes.Where(c => filiasDoArquivo.Exists(x => {
                        // A null on either side becomes an empty string. A transaction without an
                        // inscription therefore matches any branch that lacks a CNPJ or a CPF.
                        return (x.Cnpj?.RemovaSimbolos() ?? string.Empty) == (c.EmpresaInscricao?.RemovaSimbolos() ?? string.Empty) || (x.Cpf?.RemovaSimbolos() ?? string.Empty) == (c.EmpresaInscricao?.RemovaSimbolos() ?? string.Empty);
                    })).ToList();

                // Existing records are loaded once, before the loop, and paid records are left
                // out. A barcode that matches only a paid record is imported again as a new
                // record. Records built in this loop are not added to this list.
                var ddasJaImportados = _todosDda.ObterTodos().Where(x => x.StatusId != Convert.ToInt32(EnumDdaTipoStatus.PAGO)).ToList();

                foreach (var ddaTransacao in transacoesPermitidasParaImportar)
                {
                    // This must run before the barcode lookup, so that an API line converted to a
                    // barcode is the value that is compared and stored.
                    CalcularCodigoDeBarrasDaLinhaDigitavelSeNecessario(ddaTransacao, contrato, origemDeImportacaoDeDdaApi != null);

                    // No matching branch leaves filial null, which later yields CompanyId 0.
                    var filial = filiasDoArquivo.FirstOrDefault(x => x.Cnpj.RemovaSimbolos() == ddaTransacao.EmpresaInscricao.RemovaSimbolos() || x.Cpf.RemovaSimbolos() == ddaTransacao.EmpresaInscricao.RemovaSimbolos());

                    var dda = ddasJaImportados.FirstOrDefault(x => x.CodigoDeBarras == ddaTransacao.CodigoBarras);

                    // This runs before the duplicate check, so a transaction for an already
                    // imported unpaid record still gets its occurrence saved, even though no new
                    // record is created.
                    SalvarOcorrenciaCasoNecessario(dda, ddaTransacao, contrato);

                    if (dda != null) continue;

                    // Each amount stays 0 unless the matching code below selects it. A given value
                    // goes either to the fixed-value field or to the percentage field, never to
                    // both.
                    var valor1Desconto = 0.0;
                    var valor2Desconto = 0.0;
                    var valor3Desconto = 0.0;
                    var valorDaMulta = 0.0;

                    var percentual1Desconto = 0.0;
                    var percentual2Desconto = 0.0;
                    var percentual3Desconto = 0.0;
                    var jurosDeMora = 0.0;
                    var percentualJuroMora = 0.0;
                    var percentualMulta = 0.0;

                    // Example: a code of ValorFixoAteData with Valor1Desconto 10 gives
                    // valor1Desconto 10 and percentual1Desconto 0. A code in neither group leaves
                    // both at 0, though the code itself is still stored.
                    if (ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData) ||
                        ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaCorrido) ||
                        ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaUtil)
                    )
                        valor1Desconto = Convert.ToDouble(ddaTransacao.Valor1Desconto);
                    else if (ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualAteData) ||
                             ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaCorrido) ||
                             ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaUtil)
                    )
                        percentual1Desconto = Convert.ToDouble(ddaTransacao.Valor1Desconto);

                    // This applies the same fixed-value versus percentage rule to the second
                    // discount.
                    if (ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData) ||
                        ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaCorrido) ||
                        ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaUtil)
                    )
                        valor2Desconto = Convert.ToDouble(ddaTransacao.Valor2Desconto);
                    else if (ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualAteData) ||
                             ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaCorrido) ||
                             ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaUtil)
                    )
                        percentual2Desconto = Convert.ToDouble(ddaTransacao.Valor2Desconto);


                    // This applies the same rule to the third discount.
                    if (ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData) ||
                        ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaCorrido) ||
                        ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPorAntecipacaoDiaUtil)
                    )
                        valor3Desconto = Convert.ToDouble(ddaTransacao.Valor3Desconto);
                    else if (ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualAteData) ||
                             ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaCorrido) ||
                             ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSobreValorNominalDiaUtil)
                    )
                        percentual3Desconto = Convert.ToDouble(ddaTransacao.Valor3Desconto);

                    // Monthly and yearly percentage codes fill percentualJuroMora, while daily and
                    // yearly value codes fill jurosDeMora. Any other code leaves both at 0.
                    if (ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.PercentualMes) ||
                        ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.PercentualAno)
                    )
                        percentualJuroMora = Convert.ToDouble(ddaTransacao.JurosDeMora);
                    else if (ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.ValorAoDia) ||
                             ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.VALOR_POR_ANO))
                        jurosDeMora = Convert.ToDouble(ddaTransacao.JurosDeMora);

                    // A percentage code fills percentualMulta and a fixed-value code fills
                    // valorDaMulta; any other code leaves both at 0.
                    if (ddaTransacao.CodigoMulta == Convert.ToInt32(EnumDdaCodigoMultaGenerico.IndicaPercentual))
                        percentualMulta = Convert.ToDouble(ddaTransacao.ValorMulta);
                    else if (ddaTransacao.CodigoMulta == Convert.ToInt32(EnumDdaCodigoMultaGenerico.IndicaValorFixo))
                        valorDaMulta = Convert.ToDouble(ddaTransacao.ValorMulta);

                    // Example: movement code 2 with the description "Entrada  " gives "Ocorrência
                    // [2 - Entrada]". A null description leaves an empty text after the dash.
                    var mensagemDaUltimaOcorrencia = $"Ocorrência [{ddaTransacao.CodigoDeMovimento} - {ddaTransacao.DescricaoMovimento?.Trim()}]";

                    // The transaction's convênio is used, falling back to the contract's. Dates
                    // become dd/MM/yyyy strings or null. The process user is "SERVIÇO - " plus the
                    // machine name when called by the service, otherwise the logged-in user.
                    // CompanyId is the branch code only when multiple branches are enabled, and 0
                    // otherwise or when no branch matched.
                    var model = new Dda
                    {
                        EmpresaInscricao = ddaTransacao.EmpresaInscricao,
                        EmpresaCodigoBanco = ddaTransacao.EmpresaConta?.CodigoDoBanco,
                        EmpresaCodigoConvenio = ddaTransacao.EmpresaCodigoConverio ?? contrato.NumeroDoConvenio,
                        EmpresaAgencia = ddaTransacao.EmpresaConta?.NumeroDaAgencia,
                        EmpresaAgenciaDigito = ddaTransacao.EmpresaConta?.DigitoVerificadorDaAgencia,
                        EmpresaContaNumero = ddaTransacao.EmpresaConta?.NumeroDaConta,
                        EmpresaContaDigito = ddaTransacao.EmpresaConta?.DigitoVerificadorDaConta,
                        CedenteTipoInscricao = ddaTransacao.CedenteTipoInscricao,
                        CedenteNumeroInscricao = ddaTransacao.CedenteNumeroInscricao,
                        CedenteNome = ddaTransacao.CedenteNome,
                        CodigoDeBarras = ddaTransacao.CodigoBarras,
                        ValorNominalTitulo = Convert.ToDouble(ddaTransacao.ValorNominalTitulo),
                        NumeroTituloCobranca = ddaTransacao.NumeroDocumento,
                        EmissaoTitulo = ddaTransacao.EmissaoTitulo,
                        VencimentoTitulo = ddaTransacao.DataVencimento,
                        EspecieTitulo = ddaTransacao.EspecieTitulo.ToString(),
                        CobrancaCodigoCarteira = ddaTransacao.CarteiraCobranca.ToString(),
                        CobrancaBancoCodigo = ddaTransacao.CedenteConta?.CodigoDoBanco,
                        CobrancaAgencia = ddaTransacao.CedenteConta?.NumeroDaAgencia,
                        CobrancaAgenciaDigito = ddaTransacao.CedenteConta?.DigitoVerificadorDaAgencia,
                        CobrancaConta = ddaTransacao.CedenteConta?.NumeroDaConta ?? "",
                        CobrancaContaDigito = ddaTransacao.CedenteConta?.DigitoVerificadorDaConta ?? "",
                        CobrancaCodigoMoeda = Convert.ToInt16(ddaTransacao.CodigoMoeda),
                        CobrancaPraca = ddaTransacao.PracaCobranca,
                        SacadorAvalistaTipoInscricao = ddaTransacao?.SacadorAvalistaTipoInscricao ?? 0,
                        SacadorAvalistaNumeroInscricao = ddaTransacao?.SacadorAvalistaNumeroInscricao ?? "",
                        SacadorAvalistaNome = ddaTransacao?.SacadorAvalistaNome ?? "",
                        Codigo1Desconto = Convert.ToInt16(ddaTransacao.Codigo1Desconto),
                        Data1Desconto = ddaTransacao.Data1Desconto?.ToString("dd/MM/yyyy"),
                        Percentual1Desconto = percentual1Desconto,
                        Valor1Desconto = valor1Desconto,
                        Codigo2Desconto = Convert.ToInt16(ddaTransacao.Codigo2Desconto),
                        Data2Desconto = ddaTransacao.Data2Desconto?.ToString("dd/MM/yyyy"),
                        Percentual2Desconto = percentual2Desconto,
                        Valor2Desconto = valor2Desconto,
                        Codigo3Desconto = Convert.ToInt16(ddaTransacao.Codigo3Desconto),
                        Data3Desconto = ddaTransacao.Data3Desconto?.ToString("dd/MM/yyyy"),
                        Percentual3Desconto = percentual3Desconto,
                        Valor3Desconto = valor3Desconto,
                        CodigoJurosMora = Convert.ToInt16(ddaTransacao.CodigoJurosMora),
                        PercentualJuroMora = percentualJuroMora,
                        JurosMora = jurosDeMora,
                        CodigoMulta = Convert.ToInt16(ddaTransacao.CodigoMulta),
                        PercentualMulta = percentualMulta,
                        DataMulta = ddaTransacao.DataMulta?.ToString("dd/MM/yyyy"),
                        ValorDaMulta = valorDaMulta,
                        CodigoDeProtesto = Convert.ToInt16(ddaTransacao.CodigoProtesto),
                        DataLimitePagamento = ddaTransacao.DataLimiteProtesto?.ToString("dd/MM/yyyy"),
                        DiasProtesto = ddaTransacao.NumeroDiaProtesto,
                        ValorAbatimento = Convert.ToDouble(ddaTransacao.ValorAbatimento),
                        Instrucao1 = ddaTransacao.Instrucao1,
                        Instrucao2 = ddaTransacao.Instrucao2,
                        CodigoDoContrato = contrato.Codigo,
                        DataDoArquivo = ddaTransacao?.DataDoArquivo ?? DateTime.Now,
                        NomeDoArquivo = ddaTransacao.NomeDoArquivo,
                        HashDoArquivo = ddaTransacao.HashDoArquivo,
                        UsuarioDoProcesso = ChamadoPeloServico ? $"SERVIÇO - {_informacoesAmbiente.NomeMaquina}" : _userName,
                        DataDoProcesso = DateTime.Now,
                        StatusId = Convert.ToInt32(EnumDdaTipoStatus.NaoVinculado),
                        CompanyId = detalheDaEmpresa.MultiplasFiliaisAtivada ? filial?.Codigo ?? 0 : 0,
                        MensagemDaUltimaOcorrencia = mensagemDaUltimaOcorrencia,
                    };

                    // The record is only collected here; nothing is persisted until the loop ends.
                    todos.Add(model);
                }

                // All new records are written in one scope. If Incluir throws, the scope is
                // disposed without Complete and none of them are kept.
                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    _todosDda.Incluir(todos.ToArray());

                    controleDeTransacao.Complete();
                }

                // Parse errors are raised only after the valid records have been committed. The
                // caller gets an exception even though part of the import was saved.
                if (!erros.Any()) return;

                // All error messages are joined with newlines into a single exception message.
                var erroResult = string.Join("\n", erros.Select(x => x));
                throw new Exception(erroResult);
            }
            catch (Exception ex)
            {
                // Every exception, including the one raised for parse errors, is rethrown as a new
                // plain Exception that carries only the message, so the original type and inner
                // exception are not passed on.
                var mensagemErro = ex.Message;

                // API imports keep the message unchanged.
                if(string.IsNullOrEmpty(fileName)) throw new Exception(mensagemErro);

                // File imports prefix the message with the file name without its directory.
                mensagemErro = "Não foi possível importar o arquivo de DDA : " + Path.GetFileName(fileName) + "\nDetalhes : " +
                               ex.Message;

                throw new Exception(mensagemErro);
            }
        }

        /// <summary>
        /// Rewrites an API transaction's barcode in place when the API delivered a digitable line
        /// instead of a 44-character barcode. This applies only when the contract's bank is in the
        /// list below. File imports are never changed.
        /// </summary>
        private void CalcularCodigoDeBarrasDaLinhaDigitavelSeNecessario(DdaTransacao ddaTransacao, ContratoBancarioDePagamento contrato, bool origemApi)
        {
            var codigoDeBarra = ddaTransacao.CodigoBarras;

            // Only API imports are converted; file layouts already carry the barcode.
            if (!origemApi) return;
            // Only contracts whose bank code is in this list get the conversion.
            var codigosBancoCalculaLinhaDigitavel = new List<string> {"033"};
                
            // A code of 44 characters or fewer is taken as a barcode and left as is. A null code
            // does not satisfy the length test, so it continues when the bank matches.
            if (codigoDeBarra?.Length <= 44 || !codigosBancoCalculaLinhaDigitavel.Contains(contrato.CodigoDoBanco)) return;
            var response = new LinhaDigitavelDoBoleto
            {
                LinhaDigitavel = codigoDeBarra
            };

            // The bank code derived from the line is used only when the transaction has no
            // beneficiary bank code. The whole account object is replaced, so any agency or
            // account already on it is dropped.
            if (string.IsNullOrEmpty(ddaTransacao.CedenteConta?.CodigoDoBanco)) ddaTransacao.CedenteConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = response.CodigoDoBanco};
            // The derived barcode replaces the digitable line, and this is the value ImportarDda
            // then matches and stores.
            ddaTransacao.CodigoBarras = response.CodigoDeBarras;
        }
    }
}
