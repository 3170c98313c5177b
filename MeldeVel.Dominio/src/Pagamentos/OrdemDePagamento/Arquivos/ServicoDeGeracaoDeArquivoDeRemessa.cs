/*
 * Builds a bank payment remittance file for one payment order under one banking contract and, when
 * the contract enables it, sends the written file through the VAN API integration.
 * GerarArquivoDeRemessa first loads the parameters, resolves the paying entity from the branch and
 * loads the partners the order refers to. It then runs the situation and duplicate checks and
 * turns each payment into a TransacaoDePagamento, using one of four builders chosen by payment
 * means. The builders share helpers for the favoured party (ObterCedente), the modality mapping,
 * the splitting of agency and account digits, and the movement codes. Two members carry state from
 * one step to the next: _parametro and the file-naming helper, and each generation overwrites
 * both.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FluentValidation;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos
{
    /// <summary>
    /// Implements IServicoDeGeracaoDeArquivoDeRemessa. All collaborators arrive through the
    /// constructor. Only _parametro and _nomeDeArquivoDeRemessa carry state between the public call
    /// and its private helpers.
    /// </summary>
    public class ServicoDeGeracaoDeArquivoDeRemessa : IServicoDeGeracaoDeArquivoDeRemessa
    {
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IServicoIntegracaoVanApi _servicoIntegracaoVanApi;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        /// <summary>
        /// Set at the start of each GerarArquivoDeRemessa call and read later by ObterSacado and
        /// ValidaDadosDeCnpjCpfDoParceiroDoPagamento. The latter dereferences it without a null
        /// check, so those helpers depend on the assignment at the top of the public method running
        /// first.
        /// </summary>
        private Parametro _parametro;
        /// <summary>
        /// One naming helper per service instance. ObterNomeDoArquivoDeRemessa overwrites its
        /// sequence, template and type properties before each name is produced, and the same object
        /// then resolves the final path, so both steps see the same settings.
        /// </summary>
        private readonly NomeDeArquivoDeRemessa _nomeDeArquivoDeRemessa = new NomeDeArquivoDeRemessa();
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IValidator<EntidadeBancaria> _validadorDeEntidadeBancaria;

        /// <summary>
        /// Stores the injected collaborators as they are. Nothing is fetched here, so parameters,
        /// banks and partners are read fresh on every generation.
        /// </summary>
        public ServicoDeGeracaoDeArquivoDeRemessa(IServicoDeParceiro servicoDeParceiro,
                                                  ITodosOsBancos todosOsBancos,
                                                  ITodosOsParametros todosOsParametros,
                                                  IServicoDeFilial servicoDeFilial,
                                                  IServicoDoContrato servicoDoContrato,
                                                  IServicoDeInfraArquivo servicoDeInfraArquivo,
                                                  IServicoIntegracaoVanApi servicoIntegracaoVanApi,
                                                  IServicoDePagamento servicoDePagamento,
                                                  ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
                                                  IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
                                                  IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
                                                  IValidator<EntidadeBancaria> validadorDeEntidadeBancaria)
        {
            _servicoDeParceiro = servicoDeParceiro;
            _todosOsBancos = todosOsBancos;
            _todosOsParametros = todosOsParametros;
            _servicoDeFilial = servicoDeFilial;
            _servicoDoContrato = servicoDoContrato;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoIntegracaoVanApi = servicoIntegracaoVanApi;
            _servicoDePagamento = servicoDePagamento;
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _validadorDeEntidadeBancaria = validadorDeEntidadeBancaria;
        }

        /// <summary>
        /// Returns the full path of the written remittance file. Validation exceptions are thrown
        /// before anything is written. Failures inside the VAN send are caught and recorded on the
        /// order instead of propagating, so a returned path alone does not show whether the VAN
        /// send succeeded.
        /// </summary>
        public string GerarArquivoDeRemessa(string diretorioDeGeracao, OrdemDePagamento ordemDePagamento, ContratoBancarioDePagamento contrato, int sequenciaDoArquivo)
        {
            // Must run before ObterSacado on the next line, which reads UtilizarNomeDaFilial from
            // this field and falls back to false when it is null. It must also run before the
            // builders, which call ValidaDadosDeCnpjCpfDoParceiroDoPagamento.
            _parametro = _todosOsParametros.Obter();
            var sacado = ObterSacado(contrato);
            var pagamentos = new List<TransacaoDePagamento>();

            //usado para criar o codigo do banco e o nome do banco segundo a nova estrutura
            var banco = _todosOsBancos.ObterPor(contrato.CodigoDoBanco);

            //quando for basear dados nas informações cadastrais estes dados deverão ser obtidos
            var listaDeCodigosDeParceiro = ordemDePagamento.Pagamentos
                .Where(p => !string.IsNullOrEmpty(p.CodigoDoParceiro))
                .GroupBy(x => x.CodigoDoParceiro)
                .Select(x => x.Key)
                .ToList();
            // Partners are loaded once for the whole order, from the distinct non-empty partner
            // codes above, together with addresses of the contract's TipoDeEnderecoEnum. For
            // example, payments for codes A, A, B and one blank give [A, B]. Every builder then
            // searches this list by code instead of querying once per payment.
            var listaDeParceiros = _servicoDeParceiro
                .ObterParceirosComEnderecoEDadosFiscais(contrato.TipoDeEnderecoEnum, listaDeCodigosDeParceiro);

            // The four checks run before any transaction is built. An order with a payment outside
            // the linked situation, or with a repeated key, fails with an exception and no file is
            // created. Each situation check queries its service only when the order holds payments
            // of its kind.
            ValidaBoletosDaOrdemComSituacaoDiferenteDeVinculado(ordemDePagamento);
            ValidaTransferenciasParaClientesDaOrdemComSituacaoDiferenteDeVinculado(ordemDePagamento);
            ValidaTransferenciasEntreContasDaOrdemComSituacaoDiferenteDeVinculado(ordemDePagamento);
            ValidaBoletoDuplicadosNaOrdemDePagamento(ordemDePagamento);

            // Transactions are appended in a fixed order: boleto-like payments, transfers, payment
            // orders at disposal, then taxes without barcode. Each builder filters the order's
            // payments by TipoMeioPagamentoEnum, so a payment whose means matches none of their
            // lists produces no transaction.
            pagamentos.AddRange(ObterTransacoesDeBoletos(contrato, ordemDePagamento, listaDeParceiros));
            pagamentos.AddRange(ObterTransacoesDeTransf(contrato, ordemDePagamento, sacado, listaDeParceiros));
            pagamentos.AddRange(ObterTransacoesDeOrdemDePagamentoADisposicao(contrato, ordemDePagamento, listaDeParceiros));
            pagamentos.AddRange(ObterTransacoesDeTributoSemCodigoDeBarras(contrato, ordemDePagamento, listaDeParceiros));

            // The header account combines contract data with the bank looked up above.
            // ParametroTransmissao falls back to a single space when the contract has none. The
            // remittance number comes from SequencialDaProximaRemessa, while the daily sequence is
            // the caller's sequenciaDoArquivo.
            var conta = new ContaCorrente
            {
                Sacado = sacado,
                NumeroDaConta = ObterContaSacado(contrato),
                NumeroDoConvenio = contrato.NumeroDoConvenio,
                NumeroDaRemessa = contrato.SequencialDaProximaRemessa,
                SequencialDiarioDaRemessa = sequenciaDoArquivo,
                DataEHoraDaRemessa = DateTime.Now,
                LayoutDePagamento = contrato.CodigoDoLayoutDaRemessa,
                ParametroTransmissao = contrato.ParametroTransmissao ?? " ",
                CodigoDoBanco = banco.Codigo,
                NomeDoBanco = banco.Nome.ToUpper(),
            };
            // These are set on the account returned by ObterContaSacado after the initializer
            // runs. The bank's SWIFT code, country and upper-cased name therefore replace whatever
            // the contract service put on that object.
            conta.NumeroDaConta.CodigoSwiftContaEmpresa = banco.CodigoSwift;
            conta.NumeroDaConta.CodigoDoPais = banco.Pais;
            conta.NumeroDaConta.BancoNome = banco.Nome.ToUpper();
            conta.ListaDePagamentos.AddRange(pagamentos);

            // The name is chosen first and only then turned into a path under diretorioDeGeracao.
            // The same helper does both steps and still holds the settings written during
            // ObterNomeDoArquivoDeRemessa.
            var nomeDoArquivoGeradoNoPcDoUsuario = ObterNomeDoArquivoDeRemessa(contrato, sequenciaDoArquivo, ordemDePagamento);
            var caminhoDoArquivoDeRemessa = _nomeDeArquivoDeRemessa.ObtenhaCaminhoDeArquivoQueNaoExiste(diretorioDeGeracao, nomeDoArquivoGeradoNoPcDoUsuario);
            // The file is written here, before the VAN branch. For contracts without
            // IntegracaoVanApi the path is returned right after this write.
            conta.GereArquivoDeRemessaParaPagamento(caminhoDoArquivoDeRemessa);

            if (!contrato.IntegracaoVanApi) return caminhoDoArquivoDeRemessa;

            // For VAN contracts the written file is read back from disk and wrapped in an Arquivo.
            // Its date, name and type come from the file's CreationTime, Name and Extension, so
            // the upload carries exactly what was written above.
            var conteudoDoArquivoDeRemessa = _servicoDeInfraArquivo.LerArquivo(caminhoDoArquivoDeRemessa);
            var propriedadesDoArquivo = _servicoDeInfraArquivo.ObterInformacaoArquivo(caminhoDoArquivoDeRemessa);
            var arquivo = new Arquivo
            {
                Conteudo = conteudoDoArquivoDeRemessa,
                Data = propriedadesDoArquivo.CreationTime,
                Nome = propriedadesDoArquivo.Name,
                Tipo = propriedadesDoArquivo.Extension
            };

            try
            {
                // Only the send itself is guarded. An exception from ProcessarEnvio is caught into
                // the order's ErroProcessoVan and LogProcessoVan fields, and the path is still
                // returned below.
                var resultadoDoEnvioVanOnline = _servicoIntegracaoVanApi.ProcessarEnvio(contrato, new List<Arquivo> { arquivo });

                // When the first item of the result is true, the order is flagged with
                // ErroProcessoVan and the second item is stored as the log through MaxLength(500).
                // When it is false, the order's VAN fields are left as they were.
                if (resultadoDoEnvioVanOnline.Item1)
                {
                    ordemDePagamento.ErroProcessoVan = true;
                    ordemDePagamento.LogProcessoVan = resultadoDoEnvioVanOnline.Item2.MaxLength(500);
                }
            }
            catch (Exception erro)
            {
                // An exception during the send is recorded the same way, with its message passed
                // through MaxLength(500), so the caller sees it only by inspecting the order
                // afterwards.
                ordemDePagamento.ErroProcessoVan = true;
                ordemDePagamento.LogProcessoVan = erro.Message.MaxLength(500);
            }

            return caminhoDoArquivoDeRemessa;
        }

        /// <summary>
        /// Delegates entirely to the contract service. GerarArquivoDeRemessa then changes the
        /// returned object with bank data.
        /// </summary>
        private IdentificacaoDaContaCorrente ObterContaSacado(ContratoBancarioDePagamento contrato) => _servicoDoContrato.ObterContaContratoSacado(contrato);

        /// <summary>
        /// Runs three separate duplicate checks and throws on the first one that finds a repeat.
        /// Boleto-like payments (everything except the two internal transfer kinds) are grouped by
        /// ChaveBoleto, and the two transfer kinds are grouped by NrTransferencia. In every group,
        /// payments whose ChaveBoleto is zero are left out, even in the transfer checks where the
        /// grouping key is NrTransferencia.
        /// </summary>
        private static void ValidaBoletoDuplicadosNaOrdemDePagamento(OrdemDePagamento ordemDePagamento)
        {
            // Example: boletos with keys 150, 150 and 200 give the groups {150: 2, 200: 1}, so the
            // message reports [150]. Two payments whose key is 0 are ignored entirely.
            var agrupamentoTitulos = ordemDePagamento.Pagamentos
                .Where(b => b.TipoMeioPagamentoEnum != TiposDeMeioPagamento.TransferenciaEntreContas &&
                            b.TipoMeioPagamentoEnum != TiposDeMeioPagamento.TransferenciaParaCliente &&
                            b.ChaveBoleto != default(decimal))
                .GroupBy(i => i.ChaveBoleto)
                .Select(i => new { ChaveBoleto = i.Key, quantidade = i.Count() });

            var listaTitulosComMaisDeUmRegistro = agrupamentoTitulos
                .Where(x => x.quantidade > 1)
                .Select(x => x.ChaveBoleto)
                .ToList();

            if (listaTitulosComMaisDeUmRegistro.Any())
                throw new Exception($"Processamento não permitido!\nExistem boletos [{string.Join(",", listaTitulosComMaisDeUmRegistro.Select(x => x))}] com chaves duplicadas na ordem de pagamento");

            // A transfer between accounts is counted here only when it also carries a non-zero
            // ChaveBoleto. Two such entries sharing NrTransferencia "T1" raise the exception
            // listing [T1].
            var agrupamentoTransConta = ordemDePagamento.Pagamentos
                .Where(b => b.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaEntreContas &&
                            b.ChaveBoleto != default(decimal))
                .GroupBy(i => i.NrTransferencia)
                .Select(i => new { NrTransferencia = i.Key, quantidade = i.Count() });

            var listaTransferenciasEntreContasComMaisDeUmRegistro = agrupamentoTransConta
                .Where(x => x.quantidade > 1)
                .Select(x => x.NrTransferencia)
                .ToList();

            if (listaTransferenciasEntreContasComMaisDeUmRegistro.Any())
                throw new Exception($"Processamento não permitido!\nExistem Transferências entre contas [{string.Join(",", listaTransferenciasEntreContasComMaisDeUmRegistro.Select(x => x))}] com chaves duplicadas na ordem de pagamento");

            // Same rule as above, applied to transfers to clients, and checked only after the
            // between-accounts check has passed.
            var agrupamentoTransParaCliente = ordemDePagamento.Pagamentos
                .Where(b => b.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaParaCliente &&
                            b.ChaveBoleto != default(decimal))
                .GroupBy(i => i.NrTransferencia)
                .Select(i => new { NrTransferencia = i.Key, quantidade = i.Count() });

            var listaTransferenciasParaClientesComMaisDeUmRegistro = agrupamentoTransParaCliente
                .Where(x => x.quantidade > 1)
                .Select(x => x.NrTransferencia)
                .ToList();

            if (listaTransferenciasParaClientesComMaisDeUmRegistro.Any())
                throw new Exception($"Processamento não permitido!\nExistem Transferências para clientes [{string.Join(",", listaTransferenciasParaClientesComMaisDeUmRegistro.Select(x => x))}] com chaves duplicadas na ordem de pagamento");
        }

        /// <summary>
        /// Every payment that is not one of the two internal transfer kinds is treated as a boleto
        /// here. Taxes, payments at disposal and Pix entries are therefore also looked up by
        /// ChaveBoleto in the payment service.
        /// </summary>
        private void ValidaBoletosDaOrdemComSituacaoDiferenteDeVinculado(OrdemDePagamento ordemDePagamento)
        {
            var listaDeTiposDeMeioPagamento = new List<TiposDeMeioPagamento>
            {
                TiposDeMeioPagamento.TransferenciaEntreContas,
                TiposDeMeioPagamento.TransferenciaParaCliente
            };
            // Materialised once, so the emptiness test and the id projection below read the same
            // list.
            var pagamentosDaOrdem = ordemDePagamento.Pagamentos.Where(x => !listaDeTiposDeMeioPagamento.Contains(x.TipoMeioPagamentoEnum)).ToList();

            if (!pagamentosDaOrdem.Any()) return;

            // The decimal key is cast to long, which drops any fractional part. A payment whose
            // key is 0 is sent as id 0.
            var IdsDosBoletosDaOrdem = pagamentosDaOrdem.Select(p => (long)p.ChaveBoleto).ToList();
            var filtro = new FiltroBoletoPagamento
            {
                ListaDeIds = IdsDosBoletosDaOrdem
            };
            var listaDeBoletos = _servicoDePagamento.ObterPor(filtro);
            // Only boletos the service actually returns are checked. Any with a SituacaoDoBoleto
            // other than 7 is reported by its BoeKey. Ids the service does not find raise nothing
            // here.
            var chavesDosBoletosFora = listaDeBoletos.Where(p => p.SituacaoDoBoleto != 7).Select(p => p.BoeKey).ToList();

            if (chavesDosBoletosFora.Any())
                throw new Exception($"Processamento não permitido!\nExistem boletos de chaves " +
                                    $"[{string.Join(",", chavesDosBoletosFora.Select(p => p))}] " +
                                    $"com situação diferente de vinculado na ordem de pagamento");
        }

        /// <summary>
        /// Loads the order's transfers to clients by their Codigo. Rejects the order if any
        /// returned transfer is not in BoletoSituacao.VinculadoOp, listing their NrTransferencia
        /// values. Returns without a query when the order has none.
        /// </summary>
        private void ValidaTransferenciasParaClientesDaOrdemComSituacaoDiferenteDeVinculado(OrdemDePagamento ordemDePagamento)
        {
            var transferenciasParaClienteDaOrdem = ordemDePagamento.Pagamentos.Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaParaCliente).ToList();

            if (!transferenciasParaClienteDaOrdem.Any()) return;

            var Ids = transferenciasParaClienteDaOrdem.Select(p => p.Codigo).ToList();
            var filtro = new FiltroTransferenciaParaCliente
            {
                ListaDeIds = Ids
            };
            var listaDeTransferenciaParaCliente = _servicoDeTransferenciaParaCliente.ObterPor(filtro);
            var chaves = listaDeTransferenciaParaCliente.Where(x => x.SituacaoEnum != BoletoSituacao.VinculadoOp).Select(x => x.NrTransferencia).ToList();

            if (chaves.Any())
                throw new Exception($"Processamento não permitido!\nExistem transferências para clientes de chaves [{string.Join(",", chaves.Select(x => x))}]" +
                                    $" com situação diferente de vinculado na ordem de pagamento");
        }

        /// <summary>
        /// Mirror of the client-transfer check for transfers between accounts, using the
        /// between-accounts service and filter. Returns early when the order has no such transfer.
        /// </summary>
        private void ValidaTransferenciasEntreContasDaOrdemComSituacaoDiferenteDeVinculado(OrdemDePagamento ordemDePagamento)
        {
            var transferenciasEntreContasDaOrdem = ordemDePagamento.Pagamentos.Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaEntreContas).ToList();

            if (!transferenciasEntreContasDaOrdem.Any()) return;

            var Ids = transferenciasEntreContasDaOrdem.Select(p => p.Codigo).ToList();
            var filtro = new FiltroTransferenciaEntreConta
            {
                ListaDeIds = Ids
            };
            var listaDeTransferenciaEntreConta = _servicoDeTransferenciaEntreConta.ObterPor(filtro);
            var chaves = listaDeTransferenciaEntreConta.Where(x => x.SituacaoEnum != BoletoSituacao.VinculadoOp).Select(x => x.NrTransferencia).ToList();

            if (chaves.Any())
                throw new Exception($"Processamento não permitido!\nExistem transferências entre contas de chaves [{string.Join(",", chaves.Select(x => x))}]" +
                                    $" com situação diferente de vinculado na ordem de pagamento");
        }

        /// <summary>
        /// Writes this order's remittance sequence, name template, daily file sequence and order
        /// type into the shared naming helper, then asks it for a name. All four must be set before
        /// ObternhaUmNomeValido runs, because that call reads the helper's current state.
        /// </summary>
        private string ObterNomeDoArquivoDeRemessa(ContratoBancarioDePagamento contrato, int sequenciaDoArquivo, OrdemDePagamento ordemDePagamento)
        {
            _nomeDeArquivoDeRemessa.SequenciaDaRemessa = contrato.SequencialDaProximaRemessa;
            _nomeDeArquivoDeRemessa.TeamplateDoArquivo = contrato.TemplateDoNomeDoArquivoDeRemessa;
            _nomeDeArquivoDeRemessa.SequenciaDoArquivo = sequenciaDoArquivo;
            _nomeDeArquivoDeRemessa.TipoDaRemessa = ordemDePagamento.TipoDePagamentoEnum;

            var candidatoANomeDeArquivo = _nomeDeArquivoDeRemessa.ObternhaUmNomeValido();

            // When the template yields a null or empty name, a fixed pattern is used instead. It
            // is "PG", then the current date as ddMMyy, then the remittance sequence, then a
            // literal 1, then ".REM". With sequence 42 the result is "PG", six date digits and
            // "421.REM".
            if (string.IsNullOrEmpty(candidatoANomeDeArquivo))
            {
                candidatoANomeDeArquivo = $"PG{DateTime.Now:ddMMyy}{contrato.SequencialDaProximaRemessa}{1}.REM";
            }

            return candidatoANomeDeArquivo;
        }

        /// <summary>
        /// Builds one transaction for each payment whose means is Boleto, BoletoDeArrecadacao or
        /// PixQrCode. For each one it resolves the favoured party, checks its CNPJ/CPF, and fills
        /// values and flags from the payment and the contract. The movement type is derived last
        /// because it depends on the instruction code set earlier in the loop.
        /// </summary>
        private IEnumerable<TransacaoDePagamento> ObterTransacoesDeBoletos(ContratoBancarioDePagamento contrato, OrdemDePagamento ordemDePagamento, List<Parceiro> listaDeParceiros)
        {
            var pagamentos = new List<TransacaoDePagamento>();
            var listaDeMeiosDePagamentnoTitulos = new List<TiposDeMeioPagamento>
            {
                TiposDeMeioPagamento.Boleto,
                TiposDeMeioPagamento.BoletoDeArrecadacao,
                TiposDeMeioPagamento.PixQrCode
            };

            var pagamentosDaOrdem = ordemDePagamento.Pagamentos.Where(c => listaDeMeiosDePagamentnoTitulos.Contains(c.TipoMeioPagamentoEnum));

            foreach (var previsaoDePagamento in pagamentosDaOrdem)
            {
                var remessaDePagamento = new TransacaoDePagamento();

                // The favoured party must exist before the CNPJ/CPF check on the next line, which
                // reads Cedente.CnpjCpf.
                remessaDePagamento.Cedente = ObterCedente(contrato, previsaoDePagamento, listaDeParceiros);

                ValidaDadosDeCnpjCpfDoParceiroDoPagamento(previsaoDePagamento, remessaDePagamento);

                // The document number is the boleto key, with the trimmed contract prefix in front
                // when one is set. Prefix " AB " and key 1234 give "AB1234", and with no prefix
                // the result is just "1234". It becomes SeuNumero and is the fallback when the
                // payment has no NumeroDoDocumento.
                var numeroDoDocumentoFormatado = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? previsaoDePagamento.ChaveBoleto.ToString() : contrato.PrefixoNrDocumento.Trim() + previsaoDePagamento.ChaveBoleto.ToString();

                remessaDePagamento.SeuNumero = numeroDoDocumentoFormatado;
                remessaDePagamento.NaoGerarSegmentoB = contrato.NaoGerarSegmentoB;
                remessaDePagamento.TipoDeBoleto = previsaoDePagamento.TiposDeBoleto;
                // TipoPagamento is a direct numeric cast between the domain enum and the
                // remittance enum, so each means keeps the same underlying number on both sides.
                remessaDePagamento.TipoPagamento = (TiposDeMeioPagamentoRemessa)previsaoDePagamento.TipoMeioPagamento;
                remessaDePagamento.DataDeVencimento = previsaoDePagamento.DataDeVencimento;
                remessaDePagamento.DataDePagamento = previsaoDePagamento.DataDePagamento;
                remessaDePagamento.ValorDoPagamento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.ValorDaMulta = previsaoDePagamento.ValorMulta;
                remessaDePagamento.ValorDaMora = previsaoDePagamento.ValorJuros;
                // An explicit document number on the payment is kept; otherwise the formatted key
                // above is reused.
                remessaDePagamento.NumeroDoDocumento = previsaoDePagamento.NumeroDoDocumento ?? numeroDoDocumentoFormatado;
                remessaDePagamento.CodigoDeBarras = previsaoDePagamento.CodigoDeBarras;
                remessaDePagamento.ValorDoDocumento = previsaoDePagamento.TotalDoPagamento;
                // ObterModalidade throws when the payment's bank payment form is NaoConfigurada.
                // That aborts the whole generation before the file is written.
                remessaDePagamento.ModalidadeDePagamento = ObterModalidade(previsaoDePagamento, contrato);
                remessaDePagamento.FormaDePagamentoBancoPadraoConsolidado = ObtemFormaDePagamentoBancoConsolidado(previsaoDePagamento);
                remessaDePagamento.ContaComplementar = ObtemContaSemDigito(contrato.ContaCorrente);
                remessaDePagamento.TipoDeDocumento = EnumTiposDeDocumentoGenerico.Outros;
                // Every transaction of an exclusion order gets ExclusaoDePagamento. Any other
                // order uses the contract's CodigoMovimentoRemessa, cast to the generic code.
                remessaDePagamento.CodigoDeInstrucaoDeMovimento = ObterTipoInstrucaoMovimento(contrato, ordemDePagamento);
                remessaDePagamento.CodigoDaReceita = previsaoDePagamento.CodigoDaReceita;
                remessaDePagamento.IdentificadorFgts = previsaoDePagamento.IdentificadorFgts;
                remessaDePagamento.TipoDePagamento = ConverteParaTipoDePagamentoGenerico(previsaoDePagamento.TipoDePagamentoBancoEnum);
                remessaDePagamento.SegmentoDeBoleto = (EnumSegmentoDeBoletoGenerico)previsaoDePagamento.SegmentoDoBoleto;
                remessaDePagamento.LinhaDigitavel = previsaoDePagamento.LinhaDigitavel;
                // A missing commitment code becomes "0". The favoured name prefers the partner
                // name over FavorecidoNome.
                remessaDePagamento.CodigoDoCompromisso = contrato.CodigoDoCompromisso ?? "0";
                remessaDePagamento.NomeDoFavorecido = previsaoDePagamento.NomeDoParceiro ?? previsaoDePagamento.FavorecidoNome;
                remessaDePagamento.LinkUrlPix = previsaoDePagamento.LinkUrlPix;
                remessaDePagamento.TxIdPix = previsaoDePagamento.TxIdPix;
                remessaDePagamento.NaoGerarSegmentoJ52 = contrato.NaoGerarSegmentoJ52;
                remessaDePagamento.CreditoEmContaRealtime = contrato.CreditoEmContaRealtime;
                remessaDePagamento.TipoCompromisso = contrato.TipoCompromisso;
                remessaDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum = contrato.TipoValidacaoInscricsoTitularNoBancoEnum;
                // When the payment has no reference date, its due date is used instead.
                remessaDePagamento.DataReferencia = previsaoDePagamento.DataReferencia ?? previsaoDePagamento.DataDeVencimento;

                remessaDePagamento.GerarSegmentoF = contrato.GerarSegmentoF;
                // Invoice data is attached only when the contract enables GerarSegmentoF and the
                // payment has an invoice number. A single note is built from the number, the
                // series and the reference date.
                if (!string.IsNullOrEmpty(previsaoDePagamento.NumeroDaNota) && contrato.GerarSegmentoF)
                {
                    remessaDePagamento.NotasFiscais = new List<INotaFiscal>
                    {
                        new NotaFiscal
                        {
                            Numero = previsaoDePagamento.NumeroDaNota,
                            SerieStr = previsaoDePagamento.SerieStr,
                            DataEmissao = previsaoDePagamento.DataReferencia.To<DateTime>(),
                            Parcela = remessaDePagamento.NumeroParcelaNotificacao,
                        }
                    };
                }

                // Any non-empty InscricaoTerceiro marks the transaction as having a third-party
                // beneficiary. It also copies the third party's type (by numeric cast), number and
                // name.
                if (!string.IsNullOrEmpty(previsaoDePagamento.InscricaoTerceiro))
                {
                    remessaDePagamento.TipoInscricaoTerceiro = (EnumTipoDeInscricaoGenerico)previsaoDePagamento.TipoInscricaoTerceiro;
                    remessaDePagamento.InscricaoTerceiro = previsaoDePagamento.InscricaoTerceiro;
                    remessaDePagamento.BeneficiarioTerceiro = true;
                    remessaDePagamento.NomeDoTerceiro = previsaoDePagamento.NomeDoTerceiro;
                }

                // CnpjContribuinte holds a type and a number joined by '#'. For example,
                // "2#12345678000190" sets the type to enum value 2 and the number to the second
                // part. A value without '#' is ignored, and a non-numeric first part makes
                // Convert.ToInt32 throw a FormatException.
                if (!string.IsNullOrEmpty(previsaoDePagamento.CnpjContribuinte?.Trim()))
                {
                    var arrayDoContribuinte = previsaoDePagamento.CnpjContribuinte.Split('#');

                    if (arrayDoContribuinte.Length > 1)
                    {
                        remessaDePagamento.TipoInscricaoContribuinte = (EnumTipoDeInscricaoGenerico)Convert.ToInt32(arrayDoContribuinte[0]);
                        remessaDePagamento.InscricaoDoContribuinte = arrayDoContribuinte[1];
                    }
                }

                // Computed after CodigoDeInstrucaoDeMovimento is assigned, since
                // ObterTipoDeMovimento reads only that field. For exclusions, the payment's
                // NossoNumeroBanco is carried into NossoNumero.
                remessaDePagamento.TipoDeMovimento = ObterTipoDeMovimento(remessaDePagamento);

                if (remessaDePagamento.TipoDeMovimento == EnumTiposDeMovimentoGenerico.Exclusao)
                    remessaDePagamento.NossoNumero = previsaoDePagamento.NossoNumeroBanco;

                pagamentos.Add(remessaDePagamento);
            }

            return pagamentos;
        }

        /// <summary>
        /// Exclusion orders override the movement code configured on the contract. Any other order
        /// type uses the contract value, cast numerically.
        /// </summary>
        private EnumCodigosDoMovimentoGenerico ObterTipoInstrucaoMovimento(ContratoBancarioDePagamento contrato, OrdemDePagamento ordemDePagamento)
        {
            return ordemDePagamento.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.ExclusaoDePagamento ? EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento : (EnumCodigosDoMovimentoGenerico)contrato.CodigoMovimentoRemessa;
        }

        /// <summary>
        /// Maps each bank payment type one-to-one onto the generic enum. Any value not listed,
        /// including unknown ones, falls back to Fornecedores.
        /// </summary>
        private static EnumTipoDePagamentoGenerico ConverteParaTipoDePagamentoGenerico(TipoDePagamentoBancoEnum tipoDePagamentoBancoEnum)
        {
            switch (tipoDePagamentoBancoEnum)
            {
                case TipoDePagamentoBancoEnum.Fornecedor:
                    return EnumTipoDePagamentoGenerico.Fornecedores;

                case TipoDePagamentoBancoEnum.Salarios:
                    return EnumTipoDePagamentoGenerico.Salarios;

                case TipoDePagamentoBancoEnum.Beneficio:
                    return EnumTipoDePagamentoGenerico.Beneficios;

                case TipoDePagamentoBancoEnum.Tributo:
                    return EnumTipoDePagamentoGenerico.Tributos;

                case TipoDePagamentoBancoEnum.Cliente:
                    return EnumTipoDePagamentoGenerico.Clientes;

                default:
                    return EnumTipoDePagamentoGenerico.Fornecedores;
            }
        }

        /// <summary>
        /// Throws when the favoured party has no CNPJ/CPF, but only for Boleto, Transferencia and
        /// OrdemDePagamentoADisposicao payments. Other means, such as Pix or the internal
        /// transfers, are never checked here.
        /// </summary>
        private void ValidaDadosDeCnpjCpfDoParceiroDoPagamento(PagamentoDaOrdemDePagamento previsaoDePagamento, TransacaoDePagamento transacaoDePagamento)
        {
            var listaDeModalidadesEmQueEhNecessarioEnviarODocumentoNaRemessa = new List<TiposDeMeioPagamento>
            {
                TiposDeMeioPagamento.Boleto,
                TiposDeMeioPagamento.Transferencia,
                TiposDeMeioPagamento.OrdemDePagamentoADisposicao
            };

            // A third-party inscription exempts the payment only when two things hold.
            // PermitirCnpjCpfTerceiro must be on, and the inscription must still have characters
            // after RemovaSimbolos, RemovaEspacos and trimming zeros; an all-zero value such as
            // "0000" trims to empty and does not exempt it. Reads _parametro, so
            // GerarArquivoDeRemessa must already have loaded it.
            var inscricaoDoTerceiroPreenchida = _parametro.PermitirCnpjCpfTerceiro && !string.IsNullOrEmpty(previsaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().RemovaEspacos().Trim('0'));

            if (!listaDeModalidadesEmQueEhNecessarioEnviarODocumentoNaRemessa.Contains(previsaoDePagamento.TipoMeioPagamentoEnum) || inscricaoDoTerceiroPreenchida) return;

            // A CNPJ/CPF made only of whitespace counts as missing. The message names the partner
            // code and name.
            if (string.IsNullOrEmpty(transacaoDePagamento.Cedente.CnpjCpf?.Trim()))
                throw new Exception($"Esta faltando as informaçãoes de [CNPJ/CPF] para o parceiro [{previsaoDePagamento.CodigoDoParceiro} - {previsaoDePagamento.NomeDoParceiro}]");
        }

        /// <summary>
        /// Builds transactions for Transferencia, TransferenciaEntreContas,
        /// TransferenciaParaCliente and PixTransferencia payments. Partner bank accounts and the
        /// full bank list are loaded once, before the loop. Inside it, each payment gets the
        /// favoured party, the routing code of its default account, the favoured account split into
        /// agency, account and check digits, and a same-ownership flag compared against the paying
        /// entity.
        /// </summary>
        private IEnumerable<TransacaoDePagamento> ObterTransacoesDeTransf(ContratoBancarioDePagamento contrato, OrdemDePagamento ordemDePagamento, EntidadeBancaria sacado, List<Parceiro> listaDeParceiros)
        {
            var pagamentos = new List<TransacaoDePagamento>();
            var listaDeMeiosDePagamentnoTransferencia = new List<TiposDeMeioPagamento>
            {
                TiposDeMeioPagamento.Transferencia,
                TiposDeMeioPagamento.TransferenciaEntreContas,
                TiposDeMeioPagamento.TransferenciaParaCliente,
                TiposDeMeioPagamento.PixTransferencia
            };
            var pagamentosDaOrdem = ordemDePagamento.Pagamentos.Where(c => listaDeMeiosDePagamentnoTransferencia.Contains(c.TipoMeioPagamentoEnum)).ToList();
            var codigosDosParceiros = listaDeParceiros.Select(x => x.Codigo).ToList();
            // Accounts are fetched for the codes of partners the partner service returned, not for
            // the raw codes on the order. A payment whose partner was not loaded therefore gets no
            // routing code.
            var contasBancariasDoParceiro = _todasAsContasBancariasDoParceiro.ObterPor(codigosDosParceiros);
            var listaBank = _todosOsBancos.ObterTodos();

            foreach (var previsaoDePagamento in pagamentosDaOrdem)
            {
                var transacaoDePagamento = new TransacaoDePagamento();
                // ObterCedente creates a new entity for each payment, so setting its routing code
                // below affects only this transaction.
                transacaoDePagamento.Cedente = ObterCedente(contrato, previsaoDePagamento, listaDeParceiros);
                if (contasBancariasDoParceiro.Any())
                {
                    // Only the partner's account flagged ContaPadrao supplies
                    // CodigoDeRoteamentoDoBeneficiario. Without such an account, the favoured
                    // party keeps no routing code.
                    var contaBancariaDoParceiro = contasBancariasDoParceiro.FirstOrDefault(c => (c.CodigoDoParceiro == previsaoDePagamento.CodigoDoParceiro) && c.ContaPadrao);
                    if (contaBancariaDoParceiro != null) transacaoDePagamento.Cedente.CodigoDeRoteamentoDoBeneficiario = contaBancariaDoParceiro.CodigoDeRoteamentoDoBeneficiario;
                }

                ValidaDadosDeCnpjCpfDoParceiroDoPagamento(previsaoDePagamento, transacaoDePagamento);

                var numeroDoDocumentoFormatado = string.Empty;
                // The favoured bank is found by comparing the payment's numeric FavorecidoBanco,
                // as a string, with each bank's Codigo. It supplies the name and country below.
                // When nothing matches, the payment's SacadoBancoNome and SacadoBancoPais are used
                // instead.
                var banco = listaBank.FirstOrDefault(x => x.Codigo == previsaoDePagamento.FavorecidoBanco.ToString());

                // SeuNumero starts empty. A positive ChaveBoleto gives the prefixed key, as for
                // boletos, and a positive TecId then replaces it with NrTransferencia. A payment
                // with both uses the transfer number, and one with neither sends an empty string.
                if (previsaoDePagamento.ChaveBoleto > default(decimal)) numeroDoDocumentoFormatado = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? previsaoDePagamento.ChaveBoleto.ToString() : contrato.PrefixoNrDocumento.Trim() + previsaoDePagamento.ChaveBoleto;

                if (previsaoDePagamento.TecId > default(decimal)) numeroDoDocumentoFormatado = previsaoDePagamento.NrTransferencia;

                transacaoDePagamento.NaoGerarSegmentoB = contrato.NaoGerarSegmentoB;
                transacaoDePagamento.SeuNumero = numeroDoDocumentoFormatado;
                transacaoDePagamento.TipoPagamento = (TiposDeMeioPagamentoRemessa)previsaoDePagamento.TipoMeioPagamento;
                transacaoDePagamento.DataDeVencimento = previsaoDePagamento.DataDeVencimento;
                transacaoDePagamento.DataDePagamento = previsaoDePagamento.DataDePagamento;
                transacaoDePagamento.ValorDoPagamento = previsaoDePagamento.TotalDoPagamento;
                transacaoDePagamento.CodigoDeBarras = previsaoDePagamento.CodigoDeBarras;
                transacaoDePagamento.NumeroDoDocumento = previsaoDePagamento.NumeroDoDocumento ?? numeroDoDocumentoFormatado;
                transacaoDePagamento.ValorDoDocumento = previsaoDePagamento.TotalDoPagamento;
                transacaoDePagamento.ModalidadeDePagamento = ObterModalidade(previsaoDePagamento, contrato);

                // The favoured account fields come from the payment's own strings. Agency "1234-5"
                // gives number "1234" and digit "5", and account "98765-0" gives "98765" and "0".
                // The split helpers further down cover the empty and bank-specific cases.
                transacaoDePagamento.ContaFavorecido.TipoConta = previsaoDePagamento.FavorecidoTipoConta;
                transacaoDePagamento.ContaFavorecido.CodigoDoBanco = previsaoDePagamento.FavorecidoBanco.ToString();
                transacaoDePagamento.ContaFavorecido.NumeroDaAgencia = ObtemAgenciaSemDigido(previsaoDePagamento.FavorecidoAgencia);
                transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia = ObtemDigitoAgencia(previsaoDePagamento.FavorecidoBanco, previsaoDePagamento.FavorecidoAgencia);
                transacaoDePagamento.ContaFavorecido.NumeroDaConta = ObtemContaSemDigito(previsaoDePagamento.FavorecidoConta);
                transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta = ObtemDigitoConta(previsaoDePagamento.FavorecidoConta);
                transacaoDePagamento.ContaFavorecido.Operacao = previsaoDePagamento.Operacao;
                transacaoDePagamento.ContaFavorecido.IBAN = previsaoDePagamento.IBAN;
                transacaoDePagamento.ContaFavorecido.CodigoSwiftContaParceiro = previsaoDePagamento.CodigoSwiftContaParceiro;
                transacaoDePagamento.ContaFavorecido.CodigoSwiftContaEmpresa = previsaoDePagamento.CodigoSwiftContaEmpresa;
                transacaoDePagamento.ContaFavorecido.BancoNome = banco?.Nome ?? previsaoDePagamento.SacadoBancoNome;
                transacaoDePagamento.ContaFavorecido.CodigoDoPais = banco?.Pais ?? previsaoDePagamento.SacadoBancoPais;

                transacaoDePagamento.DataRealDaEfetivacaoDoPagamento = previsaoDePagamento.DataDePagamento;
                transacaoDePagamento.ValorRealDaEfetivacaoDoPagamento = previsaoDePagamento.TotalDoPagamento;
                transacaoDePagamento.NomeDoFavorecido = previsaoDePagamento.NomeDoParceiro ?? previsaoDePagamento.FavorecidoNome;
                transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado = ObtemFormaDePagamentoBancoConsolidado(previsaoDePagamento);
                transacaoDePagamento.ContaComplementar = ObtemContaSemDigito(contrato.ContaCorrente);
                transacaoDePagamento.TipoDeDocumento = EnumTiposDeDocumentoGenerico.Outros;
                transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco = previsaoDePagamento.Finalidade;
                transacaoDePagamento.CodigoDeInstrucaoDeMovimento = ObterTipoInstrucaoMovimento(contrato, ordemDePagamento);
                transacaoDePagamento.CodigoDaReceita = previsaoDePagamento.CodigoDaReceita;
                transacaoDePagamento.IdentificadorFgts = previsaoDePagamento.IdentificadorFgts;
                transacaoDePagamento.TipoDePagamento = ConverteParaTipoDePagamentoGenerico(previsaoDePagamento.TipoDePagamentoBancoEnum);
                transacaoDePagamento.SegmentoDeBoleto = (EnumSegmentoDeBoletoGenerico)previsaoDePagamento.SegmentoDoBoleto;
                transacaoDePagamento.CodigoDoCompromisso = contrato.CodigoDoCompromisso ?? "0";
                transacaoDePagamento.TipoChavePix = previsaoDePagamento.TipoChavePix;
                transacaoDePagamento.ChavePix = previsaoDePagamento.ChavePix;
                transacaoDePagamento.TxIdPix = previsaoDePagamento.TxIdPix;

                transacaoDePagamento.NaoGerarSegmentoJ52 = contrato.NaoGerarSegmentoJ52;
                transacaoDePagamento.CreditoEmContaRealtime = contrato.CreditoEmContaRealtime;
                transacaoDePagamento.TipoCompromisso = contrato.TipoCompromisso;
                transacaoDePagamento.IdentificacaoJudicial = previsaoDePagamento.IdentificacaoJudicial;
                transacaoDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum = contrato.TipoValidacaoInscricsoTitularNoBancoEnum;
                transacaoDePagamento.PermitirRiscoSacado = previsaoDePagamento.PermitirRiscoSacado;
                transacaoDePagamento.TaxaAntecipacao = previsaoDePagamento.TaxaAntecipacao;

                transacaoDePagamento.GerarSegmentoF = contrato.GerarSegmentoF;
                transacaoDePagamento.Moeda = previsaoDePagamento.Moeda;
                transacaoDePagamento.TotalMoedaEstrangeira = previsaoDePagamento.TotalMoedaEstrangeira;
                transacaoDePagamento.SugerirRiscoSacado = contrato.SugerirRiscoSacadoPadraoNaPrevisaoPagamento;
                transacaoDePagamento.IdentificadorTedJudicial = previsaoDePagamento.IdentificadorTedJudicial;
                transacaoDePagamento.NumeroDaFatura = previsaoDePagamento.NumeroDaFatura;
                // Unlike the other builders, this one attaches invoice data whenever NumeroDaNota
                // is present, whatever the value of the contract's GerarSegmentoF flag copied just
                // above.
                if (!string.IsNullOrEmpty(previsaoDePagamento.NumeroDaNota))
                {
                    transacaoDePagamento.NotasFiscais = new List<INotaFiscal>
                    {
                        new NotaFiscal
                        {
                            Numero = previsaoDePagamento.NumeroDaNota,
                            SerieStr = previsaoDePagamento.SerieStr,
                            DataEmissao = previsaoDePagamento.DataReferencia.To<DateTime>(),
                            Parcela = transacaoDePagamento.NumeroParcelaNotificacao,
                        }
                    };
                }

                if (!string.IsNullOrEmpty(previsaoDePagamento.InscricaoTerceiro))
                {
                    transacaoDePagamento.TipoInscricaoTerceiro = (EnumTipoDeInscricaoGenerico)previsaoDePagamento.TipoInscricaoTerceiro;
                    transacaoDePagamento.InscricaoTerceiro = previsaoDePagamento.InscricaoTerceiro;
                    transacaoDePagamento.BeneficiarioTerceiro = true;
                    transacaoDePagamento.NomeDoTerceiro = previsaoDePagamento.NomeDoTerceiro;
                }

                // Observations are copied only when non-empty; otherwise the transaction keeps its
                // own default.
                if (!string.IsNullOrEmpty(previsaoDePagamento.Observacoes))
                    transacaoDePagamento.Observacoes = previsaoDePagamento.Observacoes;


                // Compares the favoured party built above with the paying entity resolved from the
                // branch. It runs after Cedente is complete, including any fallback to the default
                // fiscal identification.
                transacaoDePagamento.EhMesmaTitularidade = EhMesmaTitularidadeDoFavorecidoEDaEmpresa(transacaoDePagamento.Cedente, sacado);
                transacaoDePagamento.TipoDeMovimento = ObterTipoDeMovimento(transacaoDePagamento);

                if (transacaoDePagamento.TipoDeMovimento == EnumTiposDeMovimentoGenerico.Exclusao)
                    transacaoDePagamento.NossoNumero = previsaoDePagamento.NossoNumeroBanco;

                pagamentos.Add(transacaoDePagamento);
            }

            return pagamentos;
        }

        /// <summary>
        /// Returns false when either document is missing. When the favoured party is a CNPJ, only
        /// the first eight characters (the CNPJ root) are compared, so 12345678000190 and
        /// 12345678000270 count as the same owner. Otherwise the whole documents must match. The
        /// paying entity's own inscription type is not consulted.
        /// </summary>
        private static bool EhMesmaTitularidadeDoFavorecidoEDaEmpresa(EntidadeBancaria cedente, EntidadeBancaria sacado)
        {
            var cnpjCpfDoFavorecido = cedente?.CnpjCpf?.RemovaSimbolos().EmMaiusculo();
            var cnpjCpfDaEmpresa = sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo();

            if (string.IsNullOrEmpty(cnpjCpfDoFavorecido) || string.IsNullOrEmpty(cnpjCpfDaEmpresa)) return false;

            if (cedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj)
            {
                // PadLeft pads only values shorter than eight characters, for example "1234"
                // becomes "00001234", so Substring(0, 8) always has enough characters.
                var raizDeCnpjDoFavorecido = cnpjCpfDoFavorecido.PadLeft(8, '0').Substring(0, 8);
                var raizDeCnpjDasEmpresa = cnpjCpfDaEmpresa.PadLeft(8, '0').Substring(0, 8);

                return raizDeCnpjDoFavorecido == raizDeCnpjDasEmpresa;
            }

            return cnpjCpfDoFavorecido == cnpjCpfDaEmpresa;
        }
        /// <summary>
        /// Builds transactions for OrdemDePagamentoADisposicao payments. It uses the same rules as
        /// the transfer builder for the favoured party, the document number and the favoured
        /// account. It sets no routing code, Operacao, Finalidade, same-ownership flag,
        /// observations or NossoNumero on exclusion. Invoice data is attached only when the
        /// contract enables GerarSegmentoF.
        /// </summary>
        private IEnumerable<TransacaoDePagamento> ObterTransacoesDeOrdemDePagamentoADisposicao(ContratoBancarioDePagamento contrato, OrdemDePagamento ordemDePagamento, List<Parceiro> listaDeParceiros)
        {
            var pagamentos = new List<TransacaoDePagamento>();
            var pagamentosDaOrdem = ordemDePagamento.Pagamentos.Where(c => c.TipoMeioPagamentoEnum == TiposDeMeioPagamento.OrdemDePagamentoADisposicao);
            // The full bank list is loaded again here, independently of the transfer builder's own
            // load.
            var listaBank = _todosOsBancos.ObterTodos();

            foreach (var previsaoDePagamento in pagamentosDaOrdem)
            {
                var remessaDePagamento = new TransacaoDePagamento();

                remessaDePagamento.Cedente = ObterCedente(contrato, previsaoDePagamento, listaDeParceiros);
                // These payments are among the means whose CNPJ/CPF is required. A favoured party
                // without one stops generation here, unless an allowed third-party inscription
                // exempts it.
                ValidaDadosDeCnpjCpfDoParceiroDoPagamento(previsaoDePagamento, remessaDePagamento);

                var numeroDoDocumentoFormatado = string.Empty;
                var banco = listaBank.FirstOrDefault(x => x.Codigo == previsaoDePagamento.FavorecidoBanco.ToString());

                // Same numbering as for transfers: a positive TecId replaces the prefixed boleto
                // key with NrTransferencia.
                if (previsaoDePagamento.ChaveBoleto > default(decimal))
                    numeroDoDocumentoFormatado = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? previsaoDePagamento.ChaveBoleto.ToString() : contrato.PrefixoNrDocumento.Trim() + previsaoDePagamento.ChaveBoleto;

                if (previsaoDePagamento.TecId > default(decimal)) numeroDoDocumentoFormatado = previsaoDePagamento.NrTransferencia;

                remessaDePagamento.NaoGerarSegmentoB = contrato.NaoGerarSegmentoB;
                remessaDePagamento.SeuNumero = numeroDoDocumentoFormatado;
                remessaDePagamento.TipoPagamento = (TiposDeMeioPagamentoRemessa)previsaoDePagamento.TipoMeioPagamento;
                remessaDePagamento.DataDeVencimento = previsaoDePagamento.DataDeVencimento;
                remessaDePagamento.DataDePagamento = previsaoDePagamento.DataDePagamento;
                remessaDePagamento.ValorDoPagamento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.ValorDoDocumento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.NumeroDoDocumento = previsaoDePagamento.NumeroDoDocumento ?? numeroDoDocumentoFormatado;
                remessaDePagamento.ModalidadeDePagamento = ObterModalidade(previsaoDePagamento, contrato);

                remessaDePagamento.ContaFavorecido.CodigoDoBanco = previsaoDePagamento.FavorecidoBanco.ToString();
                remessaDePagamento.ContaFavorecido.TipoConta = previsaoDePagamento.FavorecidoTipoConta;
                remessaDePagamento.ContaFavorecido.NumeroDaAgencia = ObtemAgenciaSemDigido(previsaoDePagamento.FavorecidoAgencia);
                remessaDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia = ObtemDigitoAgencia(previsaoDePagamento.FavorecidoBanco, previsaoDePagamento.FavorecidoAgencia);
                remessaDePagamento.ContaFavorecido.NumeroDaConta = ObtemContaSemDigito(previsaoDePagamento.FavorecidoConta);
                remessaDePagamento.ContaFavorecido.DigitoVerificadorDaConta = ObtemDigitoConta(previsaoDePagamento.FavorecidoConta);
                remessaDePagamento.ContaFavorecido.IBAN = previsaoDePagamento.IBAN;
                remessaDePagamento.ContaFavorecido.CodigoSwiftContaParceiro = previsaoDePagamento.CodigoSwiftContaParceiro;
                remessaDePagamento.ContaFavorecido.CodigoSwiftContaEmpresa = previsaoDePagamento.CodigoSwiftContaEmpresa;
                remessaDePagamento.ContaFavorecido.BancoNome = banco?.Nome ?? previsaoDePagamento.SacadoBancoNome;
                remessaDePagamento.ContaFavorecido.CodigoDoPais = banco?.Pais ?? previsaoDePagamento.SacadoBancoPais;
                remessaDePagamento.DataRealDaEfetivacaoDoPagamento = previsaoDePagamento.DataDePagamento;
                remessaDePagamento.ValorRealDaEfetivacaoDoPagamento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.NomeDoFavorecido = previsaoDePagamento.NomeDoParceiro ?? previsaoDePagamento.FavorecidoNome;
                remessaDePagamento.FormaDePagamentoBancoPadraoConsolidado = ObtemFormaDePagamentoBancoConsolidado(previsaoDePagamento);
                remessaDePagamento.ContaComplementar = ObtemContaSemDigito(contrato.ContaCorrente);
                remessaDePagamento.TipoDeDocumento = EnumTiposDeDocumentoGenerico.Outros;
                remessaDePagamento.CodigoDeInstrucaoDeMovimento = ObterTipoInstrucaoMovimento(contrato, ordemDePagamento);
                remessaDePagamento.CodigoDaReceita = previsaoDePagamento.CodigoDaReceita;
                remessaDePagamento.IdentificadorFgts = previsaoDePagamento.IdentificadorFgts;
                remessaDePagamento.TipoDePagamento = ConverteParaTipoDePagamentoGenerico(previsaoDePagamento.TipoDePagamentoBancoEnum);
                remessaDePagamento.SegmentoDeBoleto = (EnumSegmentoDeBoletoGenerico)previsaoDePagamento.SegmentoDoBoleto;
                remessaDePagamento.CodigoDoCompromisso = contrato.CodigoDoCompromisso ?? "0";
                remessaDePagamento.TipoChavePix = previsaoDePagamento.TipoChavePix;
                remessaDePagamento.ChavePix = previsaoDePagamento.ChavePix;
                remessaDePagamento.TxIdPix = previsaoDePagamento.TxIdPix;
                remessaDePagamento.NaoGerarSegmentoJ52 = contrato.NaoGerarSegmentoJ52;
                remessaDePagamento.CreditoEmContaRealtime = contrato.CreditoEmContaRealtime;
                remessaDePagamento.TipoCompromisso = contrato.TipoCompromisso;
                remessaDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum = contrato.TipoValidacaoInscricsoTitularNoBancoEnum;

                remessaDePagamento.GerarSegmentoF = contrato.GerarSegmentoF;
                if (!string.IsNullOrEmpty(previsaoDePagamento.NumeroDaNota) && contrato.GerarSegmentoF)
                {
                    remessaDePagamento.NotasFiscais = new List<INotaFiscal>
                    {
                        new NotaFiscal
                        {
                            Numero = previsaoDePagamento.NumeroDaNota,
                            SerieStr = previsaoDePagamento.SerieStr,
                            DataEmissao = previsaoDePagamento.DataReferencia.To<DateTime>(),
                            Parcela = remessaDePagamento.NumeroParcelaNotificacao,
                        }
                    };
                }

                if (!string.IsNullOrEmpty(previsaoDePagamento.InscricaoTerceiro))
                {
                    remessaDePagamento.TipoInscricaoTerceiro = (EnumTipoDeInscricaoGenerico)previsaoDePagamento.TipoInscricaoTerceiro;
                    remessaDePagamento.InscricaoTerceiro = previsaoDePagamento.InscricaoTerceiro;
                    remessaDePagamento.BeneficiarioTerceiro = true;
                    remessaDePagamento.NomeDoTerceiro = previsaoDePagamento.NomeDoTerceiro;
                }

                // Exclusion orders still get TipoDeMovimento Exclusao here, but no NossoNumero is
                // copied for this means.
                remessaDePagamento.TipoDeMovimento = ObterTipoDeMovimento(remessaDePagamento);
                pagamentos.Add(remessaDePagamento);
            }

            return pagamentos;
        }

        /// <summary>
        /// Reads only CodigoDeInstrucaoDeMovimento, so callers set that field first.
        /// ExclusaoDePagamento maps to Exclusao, and every other code maps to Inclusao.
        /// </summary>
        private EnumTiposDeMovimentoGenerico ObterTipoDeMovimento(TransacaoDePagamento transacaoDePagamento)
        {
            switch (transacaoDePagamento.CodigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    return EnumTiposDeMovimentoGenerico.Exclusao;

                default:
                    return EnumTiposDeMovimentoGenerico.Inclusao;
            }
        }

        /// <summary>
        /// Builds transactions for TributoSemCodigoDeBarras payments. The favoured party is only a
        /// name, with no fiscal data or address, and no CNPJ/CPF check runs. Tax amounts,
        /// contributor identification and instalment data are copied instead.
        /// </summary>
        private IEnumerable<TransacaoDePagamento> ObterTransacoesDeTributoSemCodigoDeBarras(ContratoBancarioDePagamento contrato, OrdemDePagamento ordemDePagamento, List<Parceiro> listaDeParceiros)
        {
            var pagamentos = new List<TransacaoDePagamento>();
            var pagamentosDaOrdem = ordemDePagamento.Pagamentos.Where(c => c.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TributoSemCodigoDeBarras);

            foreach (var previsaoDePagamento in pagamentosDaOrdem)
            {
                var remessaDePagamento = new TransacaoDePagamento();

                remessaDePagamento.Cedente = new EntidadeBancaria
                {
                    Nome = previsaoDePagamento.NomeDoParceiro
                };

                // The formatted key is used only for SeuNumero. NumeroDoDocumento is taken from
                // the payment as it is, with no fallback.
                var numeroDoDocumentoFormatado = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? previsaoDePagamento.ChaveBoleto.ToString() : contrato.PrefixoNrDocumento.Trim() + previsaoDePagamento.ChaveBoleto.ToString();

                remessaDePagamento.NaoGerarSegmentoB = contrato.NaoGerarSegmentoB;
                remessaDePagamento.SeuNumero = numeroDoDocumentoFormatado;
                remessaDePagamento.TipoPagamento = (TiposDeMeioPagamentoRemessa)previsaoDePagamento.TipoMeioPagamento;
                remessaDePagamento.DataDeVencimento = previsaoDePagamento.DataDeVencimento;
                remessaDePagamento.DataDePagamento = previsaoDePagamento.DataDePagamento;
                remessaDePagamento.ValorDoPagamento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.NumeroDoDocumento = previsaoDePagamento.NumeroDoDocumento;
                remessaDePagamento.ValorDoDocumento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.ModalidadeDePagamento = ObterModalidade(previsaoDePagamento, contrato);
                remessaDePagamento.DataRealDaEfetivacaoDoPagamento = previsaoDePagamento.DataDePagamento;
                remessaDePagamento.ValorRealDaEfetivacaoDoPagamento = previsaoDePagamento.TotalDoPagamento;
                remessaDePagamento.NomeDoFavorecido = previsaoDePagamento.NomeDoParceiro ?? previsaoDePagamento.FavorecidoNome;
                remessaDePagamento.FormaDePagamentoBancoPadraoConsolidado = ObtemFormaDePagamentoBancoConsolidado(previsaoDePagamento);
                remessaDePagamento.ContaComplementar = ObtemContaSemDigito(contrato.ContaCorrente);
                // Only this builder marks the document type as Tributos; the other three send
                // Outros.
                remessaDePagamento.TipoDeDocumento = EnumTiposDeDocumentoGenerico.Tributos;
                remessaDePagamento.CodigoDeInstrucaoDeMovimento = ObterTipoInstrucaoMovimento(contrato, ordemDePagamento);
                remessaDePagamento.CodigoDaReceita = previsaoDePagamento.CodigoDaReceita;
                remessaDePagamento.IdentificadorFgts = previsaoDePagamento.IdentificadorFgts;
                remessaDePagamento.TipoDePagamento = ConverteParaTipoDePagamentoGenerico(previsaoDePagamento.TipoDePagamentoBancoEnum);
                remessaDePagamento.SegmentoDeBoleto = (EnumSegmentoDeBoletoGenerico)previsaoDePagamento.SegmentoDoBoleto;
                // A missing reference date falls back to the due date, as in the boleto builder.
                remessaDePagamento.DataReferencia = previsaoDePagamento.DataReferencia ?? previsaoDePagamento.DataDeVencimento;
                remessaDePagamento.ValorPrincipal = previsaoDePagamento.ValorPrincipal;
                remessaDePagamento.ValorDaMulta = previsaoDePagamento.ValorMulta;
                remessaDePagamento.ValorOutrasEntidade = previsaoDePagamento.ValorOutraEntidade;
                remessaDePagamento.ValorDaMora = previsaoDePagamento.ValorJuros;
                remessaDePagamento.CodigoDoCompromisso = contrato.CodigoDoCompromisso ?? "0";
                remessaDePagamento.NaoGerarSegmentoJ52 = contrato.NaoGerarSegmentoJ52;
                remessaDePagamento.CreditoEmContaRealtime = contrato.CreditoEmContaRealtime;

                remessaDePagamento.IdentificacaoContribuite = previsaoDePagamento.TipoIdentificacaoContribuite;
                remessaDePagamento.DividaAtivaEtiqueta = previsaoDePagamento.DividaAtivaEtiqueta;
                // Cleaned with RemovaSimbolos and RemovaEspacos. It is assigned before the invoice
                // block below, which reads it as the note's Parcela, so the instalment number
                // reaches the note.
                remessaDePagamento.NumeroParcelaNotificacao = previsaoDePagamento.NumeroParcelaNotificacao.RemovaSimbolos().RemovaEspacos();
                remessaDePagamento.TipoCompromisso = contrato.TipoCompromisso;
                remessaDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum = contrato.TipoValidacaoInscricsoTitularNoBancoEnum;

                remessaDePagamento.GerarSegmentoF = contrato.GerarSegmentoF;
                if (!string.IsNullOrEmpty(previsaoDePagamento.NumeroDaNota) && contrato.GerarSegmentoF)
                {
                    remessaDePagamento.NotasFiscais = new List<INotaFiscal>
                    {
                        new NotaFiscal
                        {
                            Numero = previsaoDePagamento.NumeroDaNota,
                            SerieStr = previsaoDePagamento.SerieStr,
                            DataEmissao = previsaoDePagamento.DataReferencia.To<DateTime>(),
                            Parcela = remessaDePagamento.NumeroParcelaNotificacao,
                        }
                    };
                }

                if (!string.IsNullOrEmpty(previsaoDePagamento.InscricaoTerceiro))
                {
                    remessaDePagamento.TipoInscricaoTerceiro = (EnumTipoDeInscricaoGenerico)previsaoDePagamento.TipoInscricaoTerceiro;
                    remessaDePagamento.InscricaoTerceiro = previsaoDePagamento.InscricaoTerceiro;
                    remessaDePagamento.BeneficiarioTerceiro = true;
                    remessaDePagamento.NomeDoTerceiro = previsaoDePagamento.NomeDoTerceiro;
                }

                // Same '#'-separated contributor format as for boletos; a non-numeric type part
                // throws.
                if (!string.IsNullOrEmpty(previsaoDePagamento.CnpjContribuinte?.Trim()))
                {
                    var arrayDoContribuinte = previsaoDePagamento.CnpjContribuinte.Split('#');

                    if (arrayDoContribuinte.Length > 1)
                    {
                        remessaDePagamento.TipoInscricaoContribuinte = (EnumTipoDeInscricaoGenerico)Convert.ToInt32(arrayDoContribuinte[0]);
                        remessaDePagamento.InscricaoDoContribuinte = arrayDoContribuinte[1];
                    }
                }

                remessaDePagamento.TipoDeMovimento = ObterTipoDeMovimento(remessaDePagamento);
                pagamentos.Add(remessaDePagamento);
            }

            return pagamentos;
        }

        /// <summary>
        /// Casts the payment's numeric bank payment form to the consolidated enum and replaces
        /// PagamentoConvencionalEntreBancos with PagamentoDeTitulosDeOutrosBancos. Every other
        /// value passes through unchanged, including values with no named member.
        /// </summary>
        private static EnumFormaDePagamentoBancoPadraoConsolidado ObtemFormaDePagamentoBancoConsolidado(PagamentoDaOrdemDePagamento previsaoDePagamento)
        {
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoConsolidado = (EnumFormaDePagamentoBancoPadraoConsolidado)previsaoDePagamento.FormaDePagamentoBanco;

            return formaDePagamentoBancoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.PagamentoConvencionalEntreBancos
                ? EnumFormaDePagamentoBancoPadraoConsolidado.PagamentoDeTitulosDeOutrosBancos
                : formaDePagamentoBancoConsolidado;
        }

        /// <summary>
        /// Returns a single space when the agency is null, empty or only zeros, since "000" trims
        /// to empty. Otherwise it returns the text before the first '-': "1234-5" gives "1234", and
        /// "1234" stays "1234".
        /// </summary>
        private static string ObtemAgenciaSemDigido(string agenciaComDigito)
        {
            return string.IsNullOrEmpty(agenciaComDigito?.TrimStart('0')) ? " " : agenciaComDigito.Split('-')[0];
        }

        /// <summary>
        /// Returns the part after the first '-' as the agency digit. It returns a single space
        /// instead when the agency is null, empty or all zeros, when it has no '-', or when the
        /// bank code formatted with three digits is "341" or "409". For bank 1 and "1234-5" the
        /// result is "5"; for bank 341 and the same agency it is " ".
        /// </summary>
        private static string ObtemDigitoAgencia(int codigobanco, string agenciaComDigito)
        {
            var digito = " ";

            if (string.IsNullOrEmpty(agenciaComDigito?.TrimStart('0')))
            {
                return digito;
            }

            if (codigobanco.ToString("000") == "341" || codigobanco.ToString("000") == "409")
            {
                return digito;
            }

            var divisaoDaAgenciaComDigito = agenciaComDigito.Split('-');

            return divisaoDaAgenciaComDigito.Length > 1 ? divisaoDaAgenciaComDigito[1] : digito;
        }

        /// <summary>
        /// Returns a single space only when the account is null; otherwise it returns the text
        /// before the first '-'. An all-zero account such as "000" comes back as "000", and
        /// "12345-6" gives "12345". Also used on the contract's own account for ContaComplementar.
        /// </summary>
        private static string ObtemContaSemDigito(string contaComDigito)
        {
            return contaComDigito?.TrimStart('0') == null ? " " : contaComDigito.Split('-')[0];
        }

        /// <summary>
        /// Returns the part after the first '-'. It returns a single space when the account is
        /// null, empty or all zeros, or has no '-': "12345-6" gives "6", and "12345" gives " ".
        /// </summary>
        private static string ObtemDigitoConta(string contaComDigito)
        {
            var digito = " ";

            if (string.IsNullOrEmpty(contaComDigito?.TrimStart('0')))
            {
                return " ";
            }
            var divisaoDaAgenciaComDigito = contaComDigito.Split('-');

            return divisaoDaAgenciaComDigito.Length > 1 ? divisaoDaAgenciaComDigito[1] : digito;
        }

        /// <summary>
        /// Maps the payment's bank payment form to the generic modality. NaoConfigurada throws and
        /// stops the whole file, and forms not listed fall back to CreditoEmContaCorrente. Some
        /// results also depend on other data: salary credit on the contract's real-time flag, the
        /// TED forms on the transfer type, and several tax forms on whether the means is
        /// TributoSemCodigoDeBarras.
        /// </summary>
        private EnumModalidadesDePagamentoGenerico ObterModalidade(PagamentoDaOrdemDePagamento pagamento, ContratoBancarioDePagamento contrato)
        {
            switch (pagamento.FormaDePagamentoBancoEnum)
            {
                case TiposDeFormaDePagamentoBancoEnum.NaoConfigurada:
                    throw new Exception($"Erro: A previsão de pagamento de Nr [{pagamento.ChaveBoleto}] do Parceiro [{pagamento.CodigoDoParceiro} - {pagamento.NomeDoParceiro}] está sem a Forma de pagamento banco!");

                case TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario:
                    // When the contract has CreditoEmContaRealtime, salary credits become
                    // real-time credits; otherwise they are plain current-account credits.
                    return contrato.CreditoEmContaRealtime ? EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime : EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente;

                case TiposDeFormaDePagamentoBancoEnum.CreditoEmContaPoupança:
                    return EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca;

                case TiposDeFormaDePagamentoBancoEnum.DocTed:
                    return EnumModalidadesDePagamentoGenerico.DocCompe;

                case TiposDeFormaDePagamentoBancoEnum.TedParaTransferenciaDeContaInvestimento:
                    return EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente;

                case TiposDeFormaDePagamentoBancoEnum.OrdemDePagamentoADisposicao:
                    return EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição;

                // Both TED forms pick CIP or STR from TipoDeTransferenciaEnum, and use TedCip when
                // the transfer type is anything else.
                case TiposDeFormaDePagamentoBancoEnum.TedMesmaTitularidade:
                    switch (pagamento.TipoDeTransferenciaEnum)
                    {
                        case TiposDeTransferenciaEnum.TED_CIP:
                            return EnumModalidadesDePagamentoGenerico.TedCip;

                        case TiposDeTransferenciaEnum.TED_STR:
                            return EnumModalidadesDePagamentoGenerico.TedStr;

                        default:
                            return EnumModalidadesDePagamentoGenerico.TedCip;
                    }

                case TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade:
                    switch (pagamento.TipoDeTransferenciaEnum)
                    {
                        case TiposDeTransferenciaEnum.TED_CIP:
                            return EnumModalidadesDePagamentoGenerico.TedCip;

                        case TiposDeTransferenciaEnum.TED_STR:
                            return EnumModalidadesDePagamentoGenerico.TedStr;

                        default:
                            return EnumModalidadesDePagamentoGenerico.TedCip;
                    }
                case TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco:
                    return EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco;

                case TiposDeFormaDePagamentoBancoEnum.DepositoJudicialEmContaCorrente:
                    return EnumModalidadesDePagamentoGenerico.DepositoJudicialEmContaCorrente;

                case TiposDeFormaDePagamentoBancoEnum.DepositoJudicialEmPoupanca:
                    return EnumModalidadesDePagamentoGenerico.DepositoJudicialEmPoupanca;

                case TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos:
                    return EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros;

                case TiposDeFormaDePagamentoBancoEnum.PagamentoConcessionaria:
                    return EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias;

                // Normal DARF becomes DarfNormal only for payments without a barcode; with a
                // barcode it is treated as a generic barcode tax.
                case TiposDeFormaDePagamentoBancoEnum.TributoDarfNormal:
                    return pagamento.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TributoSemCodigoDeBarras
                        ? EnumModalidadesDePagamentoGenerico.DarfNormal
                        : EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras;

                case TiposDeFormaDePagamentoBancoEnum.TributoDarfSimples:
                    return EnumModalidadesDePagamentoGenerico.DarfSimples;

                case TiposDeFormaDePagamentoBancoEnum.TributoDarj:
                    return EnumModalidadesDePagamentoGenerico.Darj;

                case TiposDeFormaDePagamentoBancoEnum.TributoDpvat:
                    return EnumModalidadesDePagamentoGenerico.Dpvat;

                case TiposDeFormaDePagamentoBancoEnum.TributoFgtsGfip:
                    return EnumModalidadesDePagamentoGenerico.Fgts;

                // The SP tax forms here and below (ICMS, DR, ITCMD) and GPS map to the generic
                // no-barcode tax modality when the means is TributoSemCodigoDeBarras, and to their
                // specific modality otherwise.
                case TiposDeFormaDePagamentoBancoEnum.TributoDareSpIcms:
                    return pagamento.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TributoSemCodigoDeBarras
                        ? EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
                        : EnumModalidadesDePagamentoGenerico.DareIcmsSp;

                case TiposDeFormaDePagamentoBancoEnum.TributoDareSpDr:
                case TiposDeFormaDePagamentoBancoEnum.TributoDareSpItCmd:
                    return pagamento.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TributoSemCodigoDeBarras
                        ? EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
                        : EnumModalidadesDePagamentoGenerico.Gare;

                case TiposDeFormaDePagamentoBancoEnum.TributoGnre:
                    return EnumModalidadesDePagamentoGenerico.Gnre;

                case TiposDeFormaDePagamentoBancoEnum.TributoGps:
                    return pagamento.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TributoSemCodigoDeBarras
                        ? EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
                        : EnumModalidadesDePagamentoGenerico.Gps;

                case TiposDeFormaDePagamentoBancoEnum.TributoIpva:
                    return EnumModalidadesDePagamentoGenerico.Ipva;

                case TiposDeFormaDePagamentoBancoEnum.OutrosTributosComCodigoDeBarras:
                case TiposDeFormaDePagamentoBancoEnum.TributoLicenciamento:
                case TiposDeFormaDePagamentoBancoEnum.MultaDeTransito:
                    return EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras;

                case TiposDeFormaDePagamentoBancoEnum.TributoIptUPrefeituras:
                    return EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais;

                case TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco:
                    return EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco;

                case TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco:
                    return EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco;

                case TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco:
                    return EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco;

                case TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco:
                    return EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco;

                case TiposDeFormaDePagamentoBancoEnum.TributoGru:
                    return EnumModalidadesDePagamentoGenerico.Gru;

                // Any form not listed above, including values outside the enum, is sent as a
                // current-account credit.
                default:
                    return EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente;
            }
        }

        /// <summary>
        /// Builds the favoured party in a fixed order: name, then fiscal data, then address. The
        /// fiscal data and address steps each look the partner up again in listaDeParceiros by
        /// CodigoDoParceiro.
        /// </summary>
        private EntidadeBancaria ObterCedente(ContratoBancarioDePagamento contratoBancario, PagamentoDaOrdemDePagamento previsaoDepagamento, List<Parceiro> listaDeParceiros)
        {
            var entidadeCedente = new EntidadeBancaria
            {
                Nome = ObterNomeDoFavorecido(previsaoDepagamento)
            };

            PreencherDadosFiscaisCedente(previsaoDepagamento, entidadeCedente, listaDeParceiros);

            PreencherEndereco(previsaoDepagamento, entidadeCedente, contratoBancario, listaDeParceiros);

            return entidadeCedente;
        }

        /// <summary>
        /// Payments tied to a boleto key greater than zero use the partner's name. Others, such as
        /// transfers with key 0, use FavorecidoNome.
        /// </summary>
        private static string ObterNomeDoFavorecido(PagamentoDaOrdemDePagamento previsaoDepagamento)
        {
            return previsaoDepagamento.ChaveBoleto > default(decimal) ? previsaoDepagamento.NomeDoParceiro : previsaoDepagamento.FavorecidoNome;
        }

        /// <summary>
        /// Uses the payment's own FavorecidoInscricao when present. Otherwise it falls back to the
        /// partner's DadosFiscais, preferring CNPJ over CPF, and finally to the partner's
        /// IdentificacaoFiscalPadrao when no document was found. If the payment has no inscription
        /// and the partner is not in the list, CnpjCpf stays unset.
        /// </summary>
        private void PreencherDadosFiscaisCedente(PagamentoDaOrdemDePagamento previsaoDepagamento, EntidadeBancaria entidadeCedente, List<Parceiro> listaDeParceiros)
        {
            if (!string.IsNullOrEmpty(previsaoDepagamento.FavorecidoInscricao))
            {
                // Any country other than "BR", including a null SacadoBancoPais, keeps the
                // inscription exactly as entered. For "BR" it is cleaned with LimparCnpj or
                // LimparCpf, according to the inscription type cast just before.
                if (previsaoDepagamento.SacadoBancoPais != "BR")
                {
                    entidadeCedente.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)previsaoDepagamento.FavorecidoTipoInscricao;
                    entidadeCedente.CnpjCpf = previsaoDepagamento.FavorecidoInscricao;
                }
                else
                {
                    entidadeCedente.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)previsaoDepagamento.FavorecidoTipoInscricao;
                    entidadeCedente.CnpjCpf = entidadeCedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                        ? previsaoDepagamento.FavorecidoInscricao.LimparCnpj()
                        : previsaoDepagamento.FavorecidoInscricao.LimparCpf();
                }
            }
            else
            {
                var parceiro = listaDeParceiros.FirstOrDefault(p => p.Codigo == previsaoDepagamento.CodigoDoParceiro);
                var dadosFiscaisDoParceiro = parceiro?.DadosFiscais;

                if (dadosFiscaisDoParceiro == null)
                {
                    PreencherComIdentificacaoFiscalPadraoCasoNecessario(entidadeCedente, parceiro, previsaoDepagamento);
                }
                else
                {
                    // An empty Cnpj means the partner is handled by CPF: the CPF is cleaned and
                    // the type is set to Cpf. If the CPF was empty too, the default fiscal
                    // identification is tried.
                    if (string.IsNullOrEmpty(dadosFiscaisDoParceiro.Cnpj))
                    {
                        entidadeCedente.CnpjCpf = dadosFiscaisDoParceiro.Cpf?.LimparCpf();
                        entidadeCedente.TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf;
                        PreencherComIdentificacaoFiscalPadraoCasoNecessario(entidadeCedente, parceiro, previsaoDepagamento);
                    }
                    else
                    {
                        // Here the country test reads SacadoBancoPais, as the registration
                        // branch above does for the same kind of decision.
                        entidadeCedente.CnpjCpf = previsaoDepagamento.SacadoBancoPais != "BR" ? dadosFiscaisDoParceiro.Cnpj : dadosFiscaisDoParceiro.Cnpj.LimparCnpj();
                        entidadeCedente.TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj;
                    }

                    // EhEstrangeiro is copied only when the partner has DadosFiscais; on the other
                    // paths it keeps its default.
                    entidadeCedente.EhEstrangeiro = dadosFiscaisDoParceiro.EhEstrangeiro;
                }
            }
        }

        /// <summary>
        /// Does nothing if the entity already has a non-blank document or the partner has no
        /// IdentificacaoFiscalPadrao. Outside "BR" the value is kept as entered; in "BR" only
        /// digits are kept. The type is inferred from length, where more than 11 characters means
        /// CNPJ: 14 digits give Cnpj and 11 give Cpf.
        /// </summary>
        private static void PreencherComIdentificacaoFiscalPadraoCasoNecessario(EntidadeBancaria entidade, Parceiro parceiro, PagamentoDaOrdemDePagamento previsaoDepagamento)
        {
            if (!string.IsNullOrEmpty(entidade.CnpjCpf?.Trim()) || string.IsNullOrEmpty(parceiro?.IdentificacaoFiscalPadrao)) return;

            entidade.CnpjCpf = previsaoDepagamento.SacadoBancoPais != "BR" ? parceiro.IdentificacaoFiscalPadrao : parceiro.IdentificacaoFiscalPadrao.RetornaSomenteNumeros();
            entidade.TipoDeInscricao = entidade.CnpjCpf.Length > 11 ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf;
        }

        /// <summary>
        /// Prefers the address entered on the payment when its street is not blank. Otherwise it
        /// uses the partner's first address whose type equals the contract's TipoDeEnderecoEnum.
        /// Missing parts become a single space, and in both branches the email comes from the
        /// partner, or is a space.
        /// </summary>
        private void PreencherEndereco(PagamentoDaOrdemDePagamento previsaoDePagamento, EntidadeBancaria entidadeCedente, ContratoBancarioDePagamento contratoBancario, List<Parceiro> listaDeParceiros)
        {
            var parceiro = listaDeParceiros.FirstOrDefault(p => p.Codigo == previsaoDePagamento.CodigoDoParceiro);

            if (!string.IsNullOrEmpty(previsaoDePagamento.FavorecidoEnderecoLogradouro) && !string.IsNullOrWhiteSpace(previsaoDePagamento.FavorecidoEnderecoLogradouro))
            {
                // Street type and street are joined and trimmed, so "RUA" and "A" give "RUA A",
                // while a null type gives just "A".
                entidadeCedente.Endereco = $"{previsaoDePagamento.FavorecidoEnderecoTipoLogradouro ?? " "} {previsaoDePagamento.FavorecidoEnderecoLogradouro ?? " "}".Trim();
                entidadeCedente.ComplementoDoEndereco = previsaoDePagamento.FavorecidoEnderecoComplemento ?? " ";
                entidadeCedente.NumeroDoEndereco = previsaoDePagamento.FavorecidoEnderecoNumero ?? " ";
                entidadeCedente.BairroDoFavorecido = previsaoDePagamento.FavorecidoEnderecoBairro ?? " ";
                entidadeCedente.Cep = previsaoDePagamento.FavorecidoEnderecoCep ?? " ";
                entidadeCedente.Cidade = previsaoDePagamento.FavorecidoEnderecoMunicipio ?? " ";
                entidadeCedente.Uf = previsaoDePagamento.FavorecidoEnderecoUf ?? " ";
                entidadeCedente.EnderecoDeEmail = parceiro?.Email ?? " ";
            }
            else
            {
                // A partner missing from the list, or one without an address of the contract's
                // type, ends the method here and leaves every address field unset.
                var enderecoDoParceiro = parceiro != null ? parceiro.Enderecos.FirstOrDefault(e => e.TipoDeEnderecoEnum == contratoBancario.TipoDeEnderecoEnum) : null;
                if (enderecoDoParceiro == null) return;

                entidadeCedente.Endereco = $"{enderecoDoParceiro.TipoDeLogradouro ?? " "} {enderecoDoParceiro.Logradouro ?? " "}".Trim();
                entidadeCedente.ComplementoDoEndereco = enderecoDoParceiro.Complemento ?? " ";
                entidadeCedente.NumeroDoEndereco = enderecoDoParceiro.Numero ?? " ";
                entidadeCedente.BairroDoFavorecido = enderecoDoParceiro.Bairro ?? " ";
                entidadeCedente.Cep = enderecoDoParceiro.Cep ?? " ";
                // City falls back to the municipality's name when the address has no Cidade, and
                // to a space when both are missing.
                entidadeCedente.Cidade = enderecoDoParceiro.Cidade ?? enderecoDoParceiro.Municipio?.Nome ?? " ";
                entidadeCedente.Uf = enderecoDoParceiro.Estado ?? " ";
                entidadeCedente.EnderecoDeEmail = parceiro?.Email ?? " ";
            }
        }

        /// <summary>
        /// Resolves the paying entity from the contract's branch and CEI code, using the branch
        /// name only when the parameter UtilizarNomeDaFilial is set. It then passes the entity to
        /// the validator with the key "VALIDAR_PARA_REMESSA" before returning it. It depends on
        /// _parametro having been loaded first; when that field is null, the branch name is not
        /// used.
        /// </summary>
        private EntidadeBancaria ObterSacado(ContratoBancarioDePagamento contrato)
        {
            var utilizarNomeDaFilial = _parametro?.UtilizarNomeDaFilial ?? false;
            var entidadeBancaria = _servicoDeFilial.ObterEntidadeFilial(contrato.CodigoDaFilial, contrato.CodigoCei, utilizarNomeDaFilial);
            _validadorDeEntidadeBancaria.ValideParaIncluir(entidadeBancaria, "VALIDAR_PARA_REMESSA");
            return entidadeBancaria;
        }
    }
}
